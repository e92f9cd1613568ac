/*
 * Plain public-field types describing a level: settings values, floor, factory and layer
 * positions, and animal placements. LevelData groups the serializable ones, and
 * LevelContentSettings is kept separate and is not marked serializable.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class LevelContentSettings
    {
        public int layers;
        public bool customTree;
        public bool customFactory;
        /// <summary>
        /// Fixed at four entries on construction, so indexes must stay within 0 to 3.
        /// </summary>
        public bool[] customClouds = new bool[4];
    }

    [Serializable]
    public class LevelSettings
    {
        public int iEcoF;
        public int iEcoD;
        public int iEcoC;
        public int iEcoB;
        public int iEcoA;
        /// <summary>
        /// These defaults hold for any new instance, including the one a fresh LevelData creates:
        /// rain speed 0.02, one starting tree and a bucket limit of 8.
        /// </summary>
        public float fRainSpeed = 0.02f;
        public int iStartingTrees = 1;
        public int iBucketLimit = 8;
    }

    [Serializable]
    public class AnimalData
    {
        public AnimalType aType;
        public Vector2 vPosition = Vector2.Zero;
    }

    [Serializable]
    public class LevelData
    {
        public LevelSettings settings = new LevelSettings();
        public Vector2 vFloorPosition = Vector2.Zero;
        public Vector2 vFactoryPosition = Vector2.Zero;
        public List<Vector2> vLayerPositions = new List<Vector2>();
        public List<AnimalData> animalList = new List<AnimalData>();
    }
}
