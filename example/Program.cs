/*
 * Runs stdin commands on one scene, printing the scene after each, until "quit".
 */
using System;
using Example;

using var scene = new BattleScene();
string command;
while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
{
    scene.Run(command);
    Console.WriteLine(scene.Describe());
}
