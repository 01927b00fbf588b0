// Stand-in for UnityEngine (Unity is not here): Texture, an image of a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
