/*
 * Each input line is split on spaces and its first word chosen in the switch, so extra words are
 * ignored except by wait, which needs exactly one number. The robot commands run through Scene.Fit
 * and Scene.Check, which return false when no robot is on the line, and that false replaces the
 * screen summary with a notice.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The start: builds the scene, then reads one command a line and prints what the screen shows.
var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Commands that never touch a robot leave this true, so they always print the screen.
    bool robotThere = true;
    switch (words.FirstOrDefault())
    {
        case "game1":
            scene.ui.StartGameOne();
            break;
        case "game2":
            scene.ui.StartGameTwo();
            break;
        case "pause":
            scene.ui.PauseGame();
            break;
        // A wait with no number, extra words or an unparsable number falls to the default case.
        // Invariant culture means "1.5" parses in any locale.
        case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
            Engine.Step(seconds);
            break;
        case "left":
            robotThere = scene.Fit(scene.left);
            break;
        case "right":
            robotThere = scene.Fit(scene.right);
            break;
        case "head":
            robotThere = scene.Fit(scene.head);
            break;
        case "check":
            robotThere = scene.Check();
            break;
        default:
            Console.WriteLine("unknown command: " + line + " (game1, game2, pause, wait SECONDS, left, right, head, check)");
            // continue skips the print below, so an unknown command shows only the help line.
            continue;
    }
    Console.WriteLine(robotThere ? Screen() : "no robot on the line");
}

// Joins the fields with " | ". Empty failure marks show as "_", the checker reads busy while lamp
// 0 is active, and lights lists the indices of the active pianola lights.
string Screen()
{
    var ui = scene.ui;
    var shown = new List<string>
    {
        ui.gameTypeTxt.text,
        "score " + ui.scoreTXT.text,
        "lives " + scene.game.lives,
        "marks " + string.Join(" ", ui.failedRobotX.Select(mark => mark.text == "" ? "_" : mark.text)),
        "checker " + (ui.lightsArray[0].gameObject.activeSelf ? "busy" : "free"),
        "line " + string.Join(" ", scene.Line),
        "lights " + string.Join(" ", Enumerable.Range(0, scene.pianola.lights.Length).Where(i => scene.pianola.lights[i].activeSelf)),
    };
    if (ui.gameOverTxt.gameObject.activeSelf)
    {
        shown.Add("GAME OVER");
    }
    if (ui.newHighscoreTxt.gameObject.activeSelf)
    {
        shown.Add("NEW HIGHSCORE");
    }
    if (scene.game.isPaused)
    {
        shown.Add("PAUSED");
    }
    return string.Join(" | ", shown);
}
