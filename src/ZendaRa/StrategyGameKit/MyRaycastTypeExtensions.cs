/*
 * Flag test: Contains is true only when every bit of type is set in container, so an empty type is
 * always contained.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public static class MyRaycastTypeExtensions
    {
        public static bool Contains(this MyRaycastType container, MyRaycastType type)
        {
            if ((container & type) == type)
            {
                return true;
            }
            return false;
        }
    }
}
