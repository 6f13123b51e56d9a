// The host's part of Unity's player: a user's clicks, typing, dropdown choices and keys, passed on to the
// scene as Unity's event system passes them, and the screen printed as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace OpenTV.Example
{
    /// <summary>
    /// Host wraps the scene built from the server address. Execute turns one text command into a UI
    /// action on that scene, and Find and Screen look only at active objects under Root.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Root is the top of the built scene. Find and Screen start from it, so objects outside
        /// its hierarchy can never be targeted or printed.
        /// </summary>
        public readonly GameObject Root;

        public Host(string serverAddress) { Root = SceneBuilder.Build(serverAddress); }

        /// <summary>Carries out one command; returns what it prints.</summary>
        public string Execute(string line)
        {
            // Splitting into at most two parts keeps everything after the first space as the
            // argument, e.g. "type Search big cat" gives "type" and "Search big cat".
            var parts = line.Trim().Split(' ', 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "click": return Click(argument, PointerEventData.InputButton.Left);
                case "rclick": return Click(argument, PointerEventData.InputButton.Right);
                case "type":
                    // The first word of the argument names the field, so a field name cannot
                    // contain a space. "type Search" alone sets the text to empty.
                    var typed = argument.Split(' ', 2);
                    var field = Find(typed[0])?.GetComponent<InputField>();
                    if (field == null) return "no field " + typed[0];
                    field.text = typed.Length > 1 ? typed[1] : "";
                    // Setting text does not raise onEndEdit, so it is invoked with the new text,
                    // as a finished edit would do.
                    field.onEndEdit.Invoke(field.text);
                    return "";
                case "choose":
                    var chosen = argument.Split(' ', 2);
                    var dropdown = Find(chosen[0])?.GetComponent<Dropdown>();
                    if (dropdown == null || chosen.Length < 2) return "no dropdown " + chosen[0];
                    // An option's text is matched first, ignoring case. Only when no option
                    // matches is the argument read as an index, e.g. "choose Quality 2" picks the
                    // third option unless one is named "2".
                    int index = dropdown.options.FindIndex(o => string.Equals(o.text, chosen[1], StringComparison.OrdinalIgnoreCase));
                    if (index < 0 && !int.TryParse(chosen[1], out index)) return "no entry " + chosen[1];
                    dropdown.value = index;
                    return "";
                case "key":
                    // Parsing ignores case, so "key escape" works. The press is seen by
                    // Input.GetKeyDown during the next Engine.Frame only.
                    if (!Enum.TryParse<KeyCode>(argument, true, out var key)) return "no key " + argument;
                    Engine.PressKey(key);
                    return "";
                case "show": return Screen();
                // An empty or unknown command prints this list. "wait" and "quit" are handled by
                // Program before Execute is reached.
                default: return "commands: click, rclick, type, choose, key, wait, show, quit";
            }
        }

        /// <summary>
        /// Success prints nothing. A missing target and a click that ExecuteEvents.Click reports as
        /// not taken each produce a message instead.
        /// </summary>
        string Click(string target, PointerEventData.InputButton button)
        {
            var found = Find(target);
            if (found == null) return "nothing shows " + target;
            return ExecuteEvents.Click(found, button) ? "" : target + " takes no click";
        }

        /// <summary>The first active object whose path ends with the target, else whose name is it, else whose text is it.</summary>
        public GameObject Find(string target)
        {
            // The objects are collected once because the three lookups below each walk them again.
            var shown = Shown(Root.transform).ToList();
            // The lookups run in order and the first hit in depth-first order wins. The path
            // lookup runs only for targets containing '/', and the added leading "/" makes it
            // match whole names, e.g. "Menu/Play" matches "Canvas/Menu/Play" but not
            // "Canvas/MainMenu/Play".
            return shown.FirstOrDefault(t => target.Contains('/') && ("/" + Path(t)).EndsWith("/" + target))?.gameObject
                ?? shown.FirstOrDefault(t => t.name == target)?.gameObject
                ?? shown.FirstOrDefault(t => t.GetComponent<Text>()?.text == target)?.gameObject;
        }

        /// <summary>
        /// This is a pre-order walk. An inactive object ends its whole branch, because none of its
        /// descendants are active in the hierarchy either.
        /// </summary>
        public static IEnumerable<Transform> Shown(Transform transform)
        {
            if (!transform.gameObject.activeInHierarchy) yield break;
            yield return transform;
            foreach (Transform child in transform)
                foreach (var shown in Shown(child)) yield return shown;
        }

        /// <summary>
        /// The path runs from the topmost ancestor, e.g. "Canvas/Menu/Play".
        /// </summary>
        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

        /// <summary>The active objects, indented, with what each shows.</summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            foreach (var t in Shown(Root.transform))
            {
                // Depth counts every ancestor, and each level indents by two spaces.
                int depth = 0;
                for (var p = t.parent; p != null; p = p.parent) depth++;
                screen.Append(' ', depth * 2).Append(t.name).AppendLine(Shows(t.gameObject));
            }
            return screen.ToString();
        }

        /// <summary>
        /// One marker is added for each component found, in this fixed order. An object with none
        /// of them gets an empty string.
        /// </summary>
        static string Shows(GameObject go)
        {
            var shows = new StringBuilder();
            var text = go.GetComponent<Text>();
            if (text != null) shows.Append(" \"").Append(text.text).Append('"').Append(text.font != null ? " (" + text.font.name + ")" : "");
            var field = go.GetComponent<InputField>();
            if (field != null) shows.Append(" [").Append(field.text).Append(']');
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) shows.Append(toggle.isOn ? " [x]" : " [ ]");
            var image = go.GetComponent<Image>();
            if (image != null && image.overrideSprite != null) shows.Append(" <").Append(image.overrideSprite.name).Append('>');
            var button = go.GetComponent<Button>();
            if (button != null && !button.interactable) shows.Append(" (not interactable)");
            var dropdown = go.GetComponent<Dropdown>();
            if (dropdown != null) shows.Append(" {").Append(string.Join(" | ", dropdown.options.Select(o => o.text))).Append('}');
            var player = go.GetComponent<PlayVLC>();
            if (player != null) shows.Append(player.playing ? " playing " + player.nowPlaying : " stopped").Append(" volume ").Append(player.volume).Append(player.muted ? " muted" : "");
            // The cast requires a RectTransform. An object with a plain Transform throws
            // InvalidCastException here.
            var rect = (RectTransform)go.transform;
            // Only the anchors are checked, so an object stretched across its parent is marked
            // even if its offsets shrink it.
            if (rect.anchorMin == Vector2.zero && rect.anchorMax == Vector2.one) shows.Append(" (full screen)");
            return shows.ToString();
        }
    }
}
