// Stand-in for XNA Game Studio 3.x, the content pipeline: written from the game's calls only.
// Load finds "<asset>.xnb" under the program's folder (Windows separators accepted), throws when
// there is none, and returns a stand-in object: a Model with one mesh, one BasicEffect and an
// identity bone; a Texture2D that knows its asset name; an Effect that keeps its parameters.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider) { }

        public T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
            {
                string file = StorageContainer.Find(assetName + ".xnb");
                if (typeof(T) == typeof(Model)) { asset = new Model(new ModelMesh()); }
                else if (typeof(T) == typeof(Texture2D)) { asset = new Texture2D(Path.GetFileNameWithoutExtension(file)); }
                else { asset = Activator.CreateInstance(typeof(T), true); }
                loaded[assetName] = asset;
            }
            return (T)asset;
        }

        public void Unload() { loaded.Clear(); }
    }
}
