// Stand-in for UnityEngine.Graphics (Unity engine): nothing is rendered; a blit leaves the
// destination as it is, sized like the source.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (source == null || dest == null) return;
            dest.width = source.width;
            dest.height = source.height;
        }
    }
}
