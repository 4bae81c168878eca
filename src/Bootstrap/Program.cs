using System;
using UnityEngine;

namespace App.Bootstrap
{
    /// <summary>
    /// The start: builds the scene, then hands over to the engine's host loop on standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            SceneBuilder.Build();
            Host.Run(Console.In);
        }
    }
}
