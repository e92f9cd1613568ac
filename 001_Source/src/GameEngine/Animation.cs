/*
 * Holds one animation's name, start and end frame, update rate, and loop and reverse flags.
 */
namespace SynoRel
{
    public struct Animation
    {
        public string sName;
        public int iStartFrame;
        public int iEndFrame;
        public float fUpdateRate;
        public bool bLoop;
        public bool bReverse;
    }
}
