/*
 * Caches textures, models and shaders, each as a list of assets beside a parallel list of string
 * ids, so index i in both lists is one entry. Assets are either added ready-made or loaded from a
 * content path through GameHelper's content manager. They are fetched or removed either by id or
 * by list position. Ids are not checked for uniqueness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SynoRel
{
    public class ResourceCache
    {

        private List<Model> modelList;
        private List<Texture2D> textureList;
        private List<Effect> shaderList;

        private List<String> modelIds;
        private List<String> textureIds;
        private List<String> shaderIds;

        public ResourceCache()
        {
            modelList = new List<Model>();
            shaderList = new List<Effect>();
            textureList = new List<Texture2D>();
            modelIds = new List<string>();
            shaderIds = new List<string>();
            textureIds = new List<string>();
        }

        public void addTexture(Texture2D texture, string id)
        {
            textureList.Add(texture);
            textureIds.Add(id);
        }
        
        public void addModel(Model model, string id)
        {
            modelList.Add(model);
            modelIds.Add(id);
        }
        
        public void addShader(Effect shader, string id)
        {
            shaderList.Add(shader);
            shaderIds.Add(id);
        }

        /// <summary>
        /// Loads through the shared content manager before adding anything, so if loading throws,
        /// neither list changes.
        /// </summary>
        public void addTexture(string directory, string id)
        {
            textureList.Add(GameHelper.getContentManager().Load<Texture2D>(directory));
            textureIds.Add(id);
        }

        public void addModel(string directory, string id)
        {
            modelList.Add(GameHelper.getContentManager().Load<Model>(directory));
            modelIds.Add(id);
        }
        
        public void addShader(string directory, string id)
        {
            shaderList.Add(GameHelper.getContentManager().Load<Effect>(directory));
            shaderIds.Add(id);
        }
		
        /// <summary>
        /// Returns the first asset with the id, or null when none matches.
        /// </summary>
        public Texture2D getTexture(string id)
        {

            for (int i = 0; i < textureIds.Count; i++)
            {
                if (textureIds[i] == id)
                {
                    return textureList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Positions count from 0 in insertion order and shift down after removals. Out-of-range
        /// positions return null.
        /// </summary>
        public Texture2D getTexture(int id)
        {
            if ((id >= 0) && (id < textureList.Count))
            {
                return textureList[id];
            }

            return null;
        }

        /// <summary>
        /// Uses the same first-match lookup as getTexture, over the shader lists.
        /// </summary>
        public Effect getShader(string id)
        {
            for (int i = 0; i < shaderIds.Count; i++)
            {
                if (shaderIds[i] == id)
                {
                    return shaderList[i];
                }
            }

            return null;

        }

        public Effect getShader(int id)
        {
            if ((id >= 0) && (id < shaderList.Count))
            {
                return shaderList[id];
            }

            return null;
        }

        public Model getModel(string id)
        {

            for (int i = 0; i < modelIds.Count; i++)
            {
                if (modelIds[i] == id)
                {
                    return modelList[i];
                }
            }

            return null;
        }

        public Model getModel(int id)
        {
            if ((id >= 0) && (id < modelList.Count))
            {
                return modelList[id];
            }

            return null;
        }

        public void removeTexture(string id)
        {

            // Removes every entry with the id. Stepping i back rechecks the slot that the next
            // entry moved into.
            for (int i = 0; i < textureIds.Count; i++)
            {
                if (textureIds[i] == id)
                {
                    textureList.RemoveAt(i);
                    textureIds.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Out-of-range positions are ignored, and later entries move down one place.
        /// </summary>
        public void removeTexture(int id)
        {
            if ((id >= 0) && (id < textureList.Count))
            {
                textureList.RemoveAt(id);
                textureIds.RemoveAt(id);
            }
        }

        /// <summary>
        /// Uses the same all-matches removal as removeTexture, over the shader lists.
        /// </summary>
        public void removeShader(string id)
        {
            for (int i = 0; i < shaderIds.Count; i++)
            {
                if (shaderIds[i] == id)
                {
                    shaderList.RemoveAt(i);
                    shaderIds.RemoveAt(i);
                    i--;
                }
            }
        }

        public void removeShader(int id)
        {
            if ((id >= 0) && (id < shaderList.Count))
            {
                shaderList.RemoveAt(id);
                shaderIds.RemoveAt(id);
            }
        }

        /// <summary>
        /// Uses the same all-matches removal as removeTexture, over the model lists.
        /// </summary>
        public void removeModel(string id)
        {

            for (int i = 0; i < modelIds.Count; i++)
            {
                if (modelIds[i] == id)
                {
                    modelList.RemoveAt(i);
                    modelIds.RemoveAt(i);
                    i--;
                }
            }
        }

        public void removeModel(int id)
        {
            if ((id >= 0) && (id < modelList.Count))
            {
                modelList.RemoveAt(id);
                modelIds.RemoveAt(id);
            }
        }
    }
}
