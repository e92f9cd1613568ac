/*
 * Keeps a process-wide registry of Force objects in two parallel lists, one of forces and one of
 * string labels, so index i in each list is the same entry. Forces are looked up or removed by
 * position or by label. updateForces adds each non-constant force's increment to its strength once
 * per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SynoRel
{
    public static class ForceManager
    {
        private static List<Force> forceList;
        private static List<String> forceLabels;

        static ForceManager()
        {
            forceLabels = new List<string>();
            forceList = new List<Force>();
        }

        public static void addForce(Force force, string identifier)
        {
            forceList.Add(force);
            forceLabels.Add(identifier);
        }

        /// <summary>
        /// Out-of-range positions are ignored. Removing an entry shifts later entries down one
        /// place, so positions saved earlier no longer point to the same force.
        /// </summary>
        public static void removeForce(int id)
        {
            if ((id >= 0) && (id < forceList.Count))
            {
                forceList.RemoveAt(id);
                forceLabels.RemoveAt(id);
            }
        }

        public static void removeForce(string id)
        {
            // Removes every entry with this label. Stepping i back rechecks the slot that the next
            // entry shifted into.
            for (int i = 0; i < forceLabels.Count; i++)
            {
                if (forceLabels[i] == id)
                {
                    forceList.RemoveAt(i);
                    forceLabels.RemoveAt(i);
                    i--;
                }
            }
        }

        public static Force getForce(int id)
        {
            if ((id >= 0) && (id < forceList.Count))
            {
                return forceList[id];
            }

            return null;
        }

        public static Force getForce(string id)
        {
            // Labels may repeat, and the first match wins.
            for (int i = 0; i < forceLabels.Count; i++)
            {
                if (forceLabels[i] == id)
                {
                    return forceList[i];
                }
            }

            return null;
        }

        public static void updateForces()
        {
            for (int i = 0; i < forceList.Count; i++)
            {
                if (forceList[i].getForceType() != ForceType.Constant)
                    forceList[i].setForceStrength(forceList[i].getStrength() + forceList[i].getForceIncrement());
            }
        }
    }
}
