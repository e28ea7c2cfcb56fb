/*
 * Supplies shaders looked up by name and materials built on them, plus lookups that resolve a
 * material for an image file. Each Material property makes a new Material on every access, so
 * callers never share an instance, and each shader property repeats its Shader.Find.
 */
using UnityEngine;

namespace Cydetec
{
    public static class ImageResources
    {
        static readonly string DefaultExtension = ".png";
        public static Material DefaultMaterial { get { return new Material(DefaultShader); } }
        public static Material MaterialWithColor { get { return new Material(ShaderWithColor); } }
        public static Material MaterialWithColorImage { get { return new Material(ShaderWithColorImage); } }

        public static Shader DefaultShader { get { return Shader.Find("Unlit/UnlitAlpha"); } }
        public static Shader ShaderWithColor { get { return Shader.Find("Unlit/UnlitAlphaWithColor"); } }
        public static Shader ShaderWithColorImage { get { return Shader.Find("Unlit/UnlitAlphaWithColorImage"); } }
        public static Shader ShaderWithAlphaImage { get { return Shader.Find("Cydetec/Texture Alpha(Only Texture Color)"); } }
        public static Shader ShaderWithAlphaColorImage { get { return Shader.Find("Cydetec/Texture Alpha Color"); } }

        public static Material GetMaterial(string name)
        {
            // Looks in a "materials" folder beside the file under its extension-less name:
            // "ui/button.png" becomes "ui/materials/button", and a bare "button.png" becomes
            // "/materials/button".
            var file = System.IO.Path.GetDirectoryName(name) + "/materials/" + System.IO.Path.GetFileNameWithoutExtension(name);
            return (Material)CydetecResources.Load(file, ".mat");
        }

        public static Material GetMaterial(Texture texture)
        {
            var def = DefaultMaterial;
            def.mainTexture = texture;
            return def;
        }

        /// <summary>
        /// Copies baseMat and replaces only its texture, loaded from name with the ".png"
        /// extension.
        /// </summary>
        public static Material GetMaterial(string name, Material baseMat)
        {
            return new Material(baseMat)
            {
                mainTexture = (Texture)CydetecResources.Load(name, DefaultExtension)
            };
        }
    }
}
