/*
 * Keeps one static list of animals, builds each new animal from its type and position with the
 * matching texture and frame size, and updates and renders them all in the order they were added.
 * setAnimalTextures must be called before add, because add reads the stored textures when it
 * creates the animal. Both initialise and reset only empty the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public static class AnimalController
    {
        private static List<Animal> animalList = new List<Animal>();

        /// <summary>
        /// These stay null until setAnimalTextures is called, and any animal added before that call
        /// is given a null texture.
        /// </summary>
        private static Texture2D tSheep;
        private static Texture2D tRabbit;
        private static Texture2D tElephant;

        /// <summary>
        /// Sets up the class
        /// </summary>
        public static void initialise()
        {
            animalList.Clear();
        }

        /// <summary>
        /// Clears all the animals.
        /// </summary>
        public static void reset()
        {
            animalList.Clear();
        }

        /// <summary>
        /// Sets the textures for the animals.
        /// </summary>
        public static void setAnimalTextures(Texture2D sheep, Texture2D rabbit, Texture2D elephant)
        {
            tSheep = sheep;
            tRabbit = rabbit;
            tElephant = elephant;
        }

        /// <summary>
        /// Adds a new animal of the specified type.
        /// </summary>
        public static void add(AnimalType type, Vector2 pos)
        {
            Animal animal = new Animal();
            // Elephants get a 96 by 96 frame and sheep and rabbits get 64 by 64.
            switch (type)
            {
                case AnimalType.Sheep:
                    animal.initialise(type, tSheep, pos, 64, 64);
                    break;
                case AnimalType.Rabbit:
                    animal.initialise(type, tRabbit, pos, 64, 64);
                    break;
                case AnimalType.Elephant:
                    animal.initialise(type, tElephant, pos, 96, 96);
                    break;
            }
            animalList.Add(animal);
        }

        public static void update(float time)
        {
            // Indexed loops over the shared list, so animals update and draw in insertion order,
            // and later ones are drawn on top.
            for (int i = 0; i < animalList.Count; i++)
            {
                animalList[i].update(time);
            }
        }

        public static void render()
        {
            for (int i = 0; i < animalList.Count; i++)
            {
                animalList[i].render();
            }
        }
    }
}
