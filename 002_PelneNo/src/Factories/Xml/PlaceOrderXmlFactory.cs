namespace PelneNo.Factories.Xml;

// TODO(issue 6, trading signals and orders): build the domestic order XML (PlaceOrderXmlRequest).
public static class PlaceOrderXmlFactory
{
}
