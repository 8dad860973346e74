/*
 * Converts objects to and from XML text with XmlSerializer. Serialize writes an unindented
 * document whose root element is named root, with no namespace declarations, through a writer that
 * reports Big5 as its encoding. Deserialize lowercases a Root element name before parsing, and on
 * any failure it logs and returns default.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace PelneNo.Helpers
{
    public class XmlHelper
    {
        private readonly ILogger<XmlHelper> _logger;
        private readonly XmlWriterSettings _settings;

        public XmlHelper(ILogger<XmlHelper> _logger)
        {
            this._logger = _logger;
            _settings = new XmlWriterSettings
            {
                Indent = false // 設置不換行
            };
        }

        public string Serialize<T>(T obj)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T), new XmlRootAttribute("root"));
            var xmlns = new XmlSerializerNamespaces();

            // An empty prefix mapped to an empty namespace stops the serializer from emitting the
            // default xsi and xsd namespace attributes on the root.
            xmlns.Add("", ""); // 當設置為空時，不會添加命名空間
            
            // 使用 StringWriterWithBig5 來確保編碼為 Big5（繁體中文）
            using (var stringWriter = new StringWriterWithBig5())  
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, _settings))
                {
                    xmlSerializer.Serialize(xmlWriter, obj, xmlns);
                    return stringWriter.ToString();
                }
            }
        }

        public T? Deserialize<T>(string xml)
        {
            try
            {
                // No root override is passed here, unlike Serialize, so T's own XML mapping
                // decides which root element name is accepted.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                // 確保XML根節點為小寫的 <root>
                xml = Regex.Replace(xml, @"<(/?)Root\b", "<$1root");

                using (var stringReader = new StringReader(xml))
                {
                    var result = (T?)xmlSerializer.Deserialize(stringReader);
                    return result;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Xml deserialize error: {Error}", ex.Message);
                // XmlSerializer wraps parse errors, so the inner exception usually holds the
                // actual XML error detail and is logged separately.
                if (ex.InnerException != null)
                {
                    _logger.LogError("Xml deserialize inner Exception: {Error}", ex.InnerException.Message);
                }
                return default(T);
            }
        }
    }

    // 自訂封裝，確保輸出編碼為 Big5
    public class StringWriterWithBig5 : StringWriter
    {
        public override Encoding Encoding => Encoding.GetEncoding(950);  // 950 是 Big5 編碼的 Code Page
    }
}
