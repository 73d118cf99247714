using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Plays the engine's part: loads the assets and the Menu scene, runs one frame, then reads one
    /// command a line from standard input until its end or Application.Quit.
    /// </summary>
    public static class Program
    {
        public static bool Quit;

        public static void Main()
        {
            Start();
            string line;
            while (!Quit && (line = Console.ReadLine()) != null)
            {
                Console.Write(Commands.Run(line));
            }
        }

        public static void Start()
        {
            Assets.Load();
            Engine.BuildScenes = Scenes.BuildOrder;
            Engine.BuildScene = Scenes.Build;
            Application.quitting -= OnQuit;
            Application.quitting += OnQuit;
            Quit = false;
            Engine.Begin("Menu");
        }

        private static void OnQuit()
        {
            Quit = true;
        }
    }
}
