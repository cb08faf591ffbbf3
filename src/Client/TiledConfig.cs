/*
 * Two enums whose member names spell the layer and property names of the stage maps.
 */
namespace Client
{
    /// <summary>
    /// Layer and property names of the stage maps made in Tiled.
    /// </summary>
    public static class TiledConfig
    {
        /// <summary>
        /// There is a single layer name.
        /// </summary>
        public enum LayerName
        {
            cell,
        }

        /// <summary>
        /// The clear_ and droprot_ groups each list the same six colours in the same order: red,
        /// green, blue, yellow, orange, purple.
        /// </summary>
        public enum ParamKey
        {
            score1,
            score2,
            score3,
            move,
            time,
            jelly,
            itemdrop,
            clear_none,
            clear_red,
            clear_green,
            clear_blue,
            clear_yellow,
            clear_orange,
            clear_purple,
            droprot_red,
            droprot_green,
            droprot_blue,
            droprot_yellow,
            droprot_orange,
            droprot_purple,
        }
    }
}
