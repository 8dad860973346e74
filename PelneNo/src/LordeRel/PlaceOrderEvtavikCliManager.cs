using AlmeRix;
using PelneNo.Configurations;
using PelneNo.Factories.Xml;
using PelneNo.Models.POJO;
using PelneNo.Models.Xml;
using PelneNo.Models.Xml.Request;
using System.Threading.Channels;

namespace PelneNo.LordeRel
{
    /// <summary>
    /// 國內台指期下單 CLI
    /// </summary>
    public sealed class PlaceOrderEvtavikCliManager : BaseEvtavikCliManager
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaceOrderEvtavikCliManager"/> class.
        /// </summary>
        /// <param name="logger">The logger instance used for logging information and errors.</param>
        public PlaceOrderEvtavikCliManager(ILogger<PlaceOrderEvtavikCliManager> logger) : base(
                logger,
                "INI\\國內下單.ini",
                "demo-user",
                "<PASSWORD>")
        {
        }
    }
}
