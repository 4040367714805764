// Replacement for XNA 3.1's SpriteBlendMode and SpriteBatch.Begin(SpriteBlendMode), which MonoGame (XNA 4.0's
// API) does not serve: it hands on to MonoGame's Begin with the matching BlendState.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
    }

    public static class SpriteBlendModeExtensions
    {
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, blendMode == SpriteBlendMode.None ? BlendState.Opaque : BlendState.AlphaBlend);
        }
    }
}
