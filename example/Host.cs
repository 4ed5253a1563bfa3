// What the host does for a person at the console: a click on an object, and a text view of what is on screen.
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>A tap on the active object at a hierarchy path, as NGUI reports a touch: pressed for a frame,
    /// released and clicked, then the frame that shows what the tap did.</summary>
    public static bool Click(string path)
    {
        GameObject go = Engine.Find(path);
        if (go == null || !go.activeInHierarchy) return false;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
        if (go.activeInHierarchy)
        {
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
        Engine.Frame();
        return true;
    }

    /// <summary>Types text into the input field at a path, as the device's keyboard would.</summary>
    public static bool Type(string path, string text)
    {
        GameObject go = Engine.Find(path);
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        if (input == null) return false;
        input.value = text;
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
