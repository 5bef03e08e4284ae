/*
 * Keeps a CPU-side copy of a texture's pixels that can be edited one pixel at a time or cleared in
 * one pass. Edits only set a dirty flag; ApplyChanges then uploads the whole array to the GPU
 * texture, so it must be called before the edits show when drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo.Graphics
{
    public class DynamicTexture
    {
        private bool isDirty = false;

        private Color[] colorData;

        public int Width { get; private set; }
        public int Height { get; private set; }
        public Vector2 Size { get { return new Vector2(Width, Height); } }

        public Texture2D Texture { get; private set; }

        public DynamicTexture(GraphicsDevice device, int width, int height)
        {
            Width = width;
            Height = height;
            colorData = new Color[width * height];

            Texture = new Texture2D(device, width, height);
            Texture.SetData(colorData);
        }

        public Color this[int x, int y]
        {
            // Pixels are stored row by row: with Width 10, pixel (3, 2) is at index 2 * 10 + 3 =
            // 23.
            get { return colorData[y * Width + x]; }
            set { colorData[y * Width + x] = value; isDirty = true; }
        }

        public void ApplyChanges()
        {
            if (!isDirty) return;
            isDirty = false;
            // XNA throws if SetData is called on a texture still set on the device, so the texture
            // is first unbound from sampler slot 0.
            if (Texture.GraphicsDevice.Textures[0] == Texture) Texture.GraphicsDevice.Textures[0] = null;
            Texture.SetData(colorData);
        }

        public void Clear(Color color)
        {
            for (int i = 0; i < colorData.Length; i++) colorData[i] = color;
            isDirty = true;
        }

        public static implicit operator Texture2D(DynamicTexture texture)
        {
            return texture.Texture;
        }
    }
}
