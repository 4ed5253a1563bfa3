// The floating damage number: shows the damage in its label, in the colour asked, with the child named after the
// damage type shown; rises, then goes back to its pool.
using UnityEngine;

public class NewDamageText : MonoBehaviour
{
    public enum TextColor { W, R, G, Y }

    public enum DamageType { None, KeZhi, BaoJi, BaoJiKeZhi, PoDun, PoDunKeZhi }

    const float LifeTime = 0.8f;
    const float RiseSpeed = 1f;

    static readonly Color[] Colors = { Color.white, Color.red, Color.green, Color.yellow };

    GameObjectPool pool;
    float time;

    public void Init(GameObjectPool pool, int damage, Vector3 pos, TextColor color, DamageType type)
    {
        this.pool = pool;
        time = 0;
        transform.position = pos;
        UILabel label = GetComponentInChildren<UILabel>();
        label.text = damage.ToString();
        label.color = Colors[(int)color];
        foreach (string name in System.Enum.GetNames(typeof(DamageType)))
        {
            Transform mark = transform.Find(name);
            if (mark != null)
                mark.gameObject.SetActive(name == type.ToString());
        }
    }

    void Update()
    {
        transform.position += Vector3.up * RiseSpeed * Time.deltaTime;
        time += Time.deltaTime;
        if (time >= LifeTime)
            pool.Return(gameObject);
    }
}
