// The start: builds the scene, runs the first second of frames, then reads commands from
// standard input (tap NAME, drag X1 Y1 X2 Y2, pause, resume, quit) and prints the screen after each.
using System;

public static class Program
{
    public static void Main()
    {
        GameScene.Build();
        GameScene.Frames(60);
        Console.Write(GameScene.Screen());
        string line;
        while((line = Console.ReadLine()) != null && GameScene.Run(line))
        {
            Console.Write(GameScene.Screen());
        }
    }
}
