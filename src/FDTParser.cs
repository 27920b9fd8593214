namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// The FDT parser the frame asks for (IApplet.FDTParserInstance); no member of it is called
    /// </summary>
    internal class FDTParser : IFDTParser
    {
    }
}
