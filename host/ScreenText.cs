/*
 * Dumps the active part of the scene as an indented tree, one line per object. Show picks the
 * roots, or one object given by path, and Write recurses through active children, naming each with
 * NameOf so that paths stay unique.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The screen as text: the active objects with their texts, sprites and fill amounts.</summary>
public static class ScreenText
{
    /// <summary>The path of names; among siblings of the same name each gets its number, "mergeItemGo(Clone)[1]".</summary>
    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + NameOf(t);
    }

    public static string NameOf(Transform t)
    {
        if (t.parent == null) return t.name;
        // The index is zero-based and counts only same-named siblings in child order: children
        // "a", "b", "a" give "a[0]", "b", "a[1]".
        Transform[] same = t.parent.Cast<Transform>().Where(c => c.name == t.name).ToArray();
        return same.Length > 1 ? t.name + "[" + System.Array.IndexOf(same, t) + "]" : t.name;
    }

    public static string Show(string path)
    {
        StringBuilder sb = new StringBuilder();
        if (path != null)
        {
            GameObject go = GameHost.Find(path);
            // World positions are printed only when the object is not under a Canvas.
            Write(sb, go.transform, 0, go.GetComponentInParent<Canvas>() == null);
            return sb.ToString();
        }
        // Order of output: active canvas roots, then the SceneStart root with positions, then
        // top-level clones.
        foreach (GameObject root in Engine.AllObjects.Where(g => g.transform.parent == null && g.activeInHierarchy && g.GetComponent<Canvas>() != null))
            Write(sb, root.transform, 0, false);
        GameObject battle = Engine.AllObjects.FirstOrDefault(g => g.name == "SceneStart" && g.transform.parent == null);
        if (battle != null && battle.activeInHierarchy) Write(sb, battle.transform, 0, true);
        // What the scripts instantiate at the top of the scene: luck boxes, enemy bullets, effects.
        foreach (GameObject root in Engine.AllObjects.Where(g => g.transform.parent == null && g.activeInHierarchy && g.name.EndsWith("(Clone)")).ToList())
            Write(sb, root.transform, 0, true);
        return sb.ToString();
    }

    private static void Write(StringBuilder sb, Transform t, int depth, bool world)
    {
        // An inactive object hides its whole subtree from the output.
        if (!t.gameObject.activeInHierarchy) return;
        sb.Append(' ', depth * 2).Append(NameOf(t));
        Text text = t.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
        Image image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']');
        // Shown for Filled images or any fill below 1, with two decimals, e.g. " fill=0.25".
        if (image != null && (image.type == Image.Type.Filled || image.fillAmount < 1f)) sb.Append(" fill=").Append(image.fillAmount.ToString("0.00"));
        AudioSource audio = t.GetComponent<AudioSource>();
        if (audio != null && audio.isActiveAndEnabled && audio.isPlaying && audio.clip != null) sb.Append(" playing ").Append(audio.clip.name);
        if (world) sb.Append(" at ").Append(t.position);
        sb.AppendLine();
        foreach (Transform child in t) Write(sb, child, depth + 1, world);
    }
}
