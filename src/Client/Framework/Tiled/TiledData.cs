using System.Linq;
using System.Xml.Linq;

namespace Client.Framework.Tiled
{
    /// <summary>
    /// A map saved by Tiled as TMX.
    /// </summary>
    public class TiledData
    {
        XDocument document;

        public TiledData(string text)
        {
            document = XDocument.Parse(text);
        }

        /// <summary>
        /// The value of a layer's custom property; empty when the layer or the property is missing.
        /// </summary>
        public string GetLayerPropertyString(string layerName, string key)
        {
            var property = document.Descendants("layer")
                .Where(layer => (string)layer.Attribute("name") == layerName)
                .Elements("properties").Elements("property")
                .FirstOrDefault(row => (string)row.Attribute("name") == key);
            return (string)property?.Attribute("value") ?? string.Empty;
        }
    }
}
