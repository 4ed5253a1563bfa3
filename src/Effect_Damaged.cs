/*
 * Flashes a damage overlay for one second on each SHOW_DAMAGEEFFECT broadcast, along with random
 * blood splats whose number rises as the hero's health falls.
 */
using UnityEngine;
using System;
using System.Collections;

public class Effect_Damaged : MonoBehaviour
{
    public GameObject _damageEffect;

    private float _uiCanvasWidth;
    private float _uiCanvasHeight;

    void Start()
    {
        _damageEffect.SetActive(false);
        // Screen size in pixels, used as the range for splat positions.
        _uiCanvasWidth = Screen.width;
        _uiCanvasHeight = Screen.height;
    }

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.SHOW_DAMAGEEFFECT.ToString(), ShowDamageEffect);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SHOW_DAMAGEEFFECT.ToString(), ShowDamageEffect);
    }
    
    public void ShowDamageEffect()
    {
        StartCoroutine(ShowEffect(_damageEffect, 1.0f));

        Transform root = _damageEffect.transform.Find("RandomBlood");
        for (int i = 0; i < root.childCount; i++)
        {
            GameObject go = root.GetChild(i).gameObject;
            // Each splat shows when a random 0-1 value times max life exceeds current life, a
            // chance of 1 - life/lifeMax. At 25% health about 75% of splats appear, and at full
            // health none do.
            if (UnityEngine.Random.value * BattleScene.Instance.hero.lifeMax > BattleScene.Instance.hero.life)
            {
                // Positions are spread over plus or minus half the screen size around the root.
                go.transform.localPosition = new Vector3(UnityEngine.Random.Range(-_uiCanvasWidth*0.5f, _uiCanvasWidth*0.5f), UnityEngine.Random.Range(-_uiCanvasHeight*0.5f, _uiCanvasHeight*0.5f));
                StartCoroutine(ShowEffect(go, 0.5f));
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    private IEnumerator ShowEffect(GameObject effect, float duration)
    {
        effect.SetActive(true);
        yield return new WaitForSeconds(duration);
        effect.SetActive(false);
    }
}
