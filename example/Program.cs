/*
 * Prints the scene view, then feeds each "click PATH" line to Scene.Click, showing usage when it
 * fails, and reprints the view.
 */
using System;
using Cultivate;

Scene.Build();
Console.WriteLine(Scene.View());
for (string line; (line = Console.ReadLine()) != null;)
{
	if (!line.StartsWith("click ") || !Scene.Click(line.Substring(6)))
	{
		Console.WriteLine("usage: click PATH[#N], PATH an active object of the view, #N its N-th same-named sibling");
	}
	Console.WriteLine(Scene.View());
}
