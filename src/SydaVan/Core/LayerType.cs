/*
 * Physics layer names, kept in static string fields so code refers to a field instead of a
 * literal.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public class LayerType
    {
        public static string LayerUnit = "LayerUnit";


        public static string LayerWall = "LayerWall";



        public static string LayerFence = "LayerFence";


        public static string LayerBullet = "LayerBullet";
    }
	
}
