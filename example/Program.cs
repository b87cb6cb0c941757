// Starts the example: builds the chosen scene, then reads one command a line until the input ends
// or the app quits, and after each prints what the phone shows.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1 || (args[0] != "animal" && args[0] != "fruit"))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- animal|fruit");
            return 2;
        }
        var phone = new Phone(args[0]);
        Console.WriteLine(phone.Describe());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                phone.Execute(line);
                Console.WriteLine(phone.Describe());
            }
        }
        return 0;
    }
}
