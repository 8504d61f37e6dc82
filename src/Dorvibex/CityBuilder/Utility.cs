/*
 * Declares a private method that assigns a local file name and does nothing else.
 */
using UnityEngine;
using fastJSON;

namespace Dorvibex.CityBuilder
{
    public class Utility
    {
        void GetBuilders()
        {
            string folderName = "settings.json";
        }
    }
}
