using System;
using System.Linq;

// One line a frame: the horizontal and vertical axis (-1, 0 or 1), then "click" to hold mouse
// button 0 and "esc" to press Escape.
var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float Axis(int i) => words.Length > i && float.TryParse(words[i], out var axis) ? axis : 0;
    bool running = scene.Frame(Axis(0), Axis(1), words.Contains("click"), words.Contains("esc"));
    Console.WriteLine(scene.State());
    if (!running)
    {
        Console.WriteLine("The game quit.");
        break;
    }
}
