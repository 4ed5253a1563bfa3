// What the host does for a person at the console: a click on an object, and a text view of what is on screen.
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>Clicks the active object at a hierarchy path, as a touch on it would.</summary>
    public static bool Click(string path)
    {
        GameObject go = Engine.Find(path);
        if (go == null || !go.activeInHierarchy) return false;
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    /// <summary>The active objects under a path (every scene root when empty), one a line, indented.</summary>
    public static string Show(string path)
    {
        StringBuilder sb = new StringBuilder();
        if (string.IsNullOrEmpty(path))
        {
            foreach (GameObject root in Engine.SceneRoots()) Write(root.transform, 0, sb);
        }
        else
        {
            GameObject go = Engine.Find(path);
            if (go != null) Write(go.transform, 0, sb);
        }
        return sb.ToString();
    }

    private static void Write(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        sb.Append(' ', depth * 2).Append(t.name);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text).Append('"');
        UISlider slider = t.GetComponent<UISlider>();
        if (slider != null) sb.Append(" [").Append(slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
        sb.AppendLine();
        foreach (Transform child in t) Write(child, depth + 1, sb);
    }
}
