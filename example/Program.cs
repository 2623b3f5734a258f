/*
 * Builds the scene, advances one step, then reads one command a line from standard input until it
 * ends, turning each into engine input or a printed report. Axis and mouse values stay until
 * another command changes them. Click and key are each followed by one Host.Step, because a press
 * counts for the next frame only.
 */
using System;
using System.Globalization;
using System.Linq;
using DORDAVIO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part: loads the scene, feeds the player's input from the commands on standard input,
// one a line, and prints what the screen shows.
var player = Scene.Build();
var skillPanel = UnityEngine.Object.FindObjectOfType<SkillTreeController>().SkillTreePanel;
Host.Step();

// Invariant culture, so "0.5" parses the same whatever the machine's locale.
float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

string Pick(string name)
{
    // The true argument includes inactive buttons, so a button is found even while the panel is
    // hidden; the checks below still report a closed panel first, then a missing name, then a used
    // skill.
    var button = skillPanel.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.name == name);
    if (!skillPanel.activeSelf) return "the skill panel is closed";
    if (!button) return $"no skill {name} on the panel";
    if (!button.interactable) return $"{name} is picked already";
    button.onClick.Invoke();
    Host.Step();
    return $"picked {name}";
}

void Status()
{
    foreach (var health in UnityEngine.Object.FindObjectsOfType<Health>())
        Console.WriteLine($"{health.name}: team {health.team}, {health.Current}/{health.Maximum} at {health.transform.position}");
    // Without includeInactive, skills on inactive objects under the player are left out of this
    // list.
    Console.WriteLine("skills: " + string.Join(", ", player.GetComponentsInChildren<SkillBase>().Select(s => s.name)));
    foreach (var node in UnityEngine.Object.FindObjectsOfType<SkilltreeNodeController>())
        Console.WriteLine($"{node.name}: {node.GetTooltipState()}");
    foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        Console.WriteLine($"tooltip {text.name}: {text.text}");
    Console.WriteLine($"skill panel {(skillPanel.activeSelf ? "open" : "closed")}; time {Time.time:0.00}, time scale {Time.timeScale}");
}

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A bad number throws FormatException, a missing argument IndexOutOfRangeException (for
    // example "move 1" on words[2]), and a key name outside KeyCode ArgumentException; each prints
    // a message and the loop goes on.
    try
    {
        // Empty entries are dropped, so a blank line gives no words and FirstOrDefault gives null,
        // which case null ignores.
        switch (words.FirstOrDefault())
        {
            case "wait": Host.Run(Number(words[1])); break;
            // The axes are held, so "move 1 0" keeps the player walking right until "move 0 0".
            case "move": Input.SetAxisRaw("Horizontal", Number(words[1])); Input.SetAxisRaw("Vertical", Number(words[2])); break;
            case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); break;
            case "click": Input.Click(int.Parse(words[1])); Host.Step(); break;
            case "key": Input.Press(Enum.Parse<KeyCode>(words[1])); Host.Step(); break;
            case "pick": Console.WriteLine(Pick(words[1])); break;
            case "status": Status(); break;
            case null: break;
            default: Console.WriteLine($"unknown command {words[0]}: wait S, move X Y, mouse X Y, click B, key K, pick NAME or status"); break;
        }
    }
    catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
    {
        Console.WriteLine($"cannot read '{line}': {e.Message}");
    }
}
