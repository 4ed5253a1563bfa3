/*
 * A barrier trap registers itself on BattleScene, damages zombies that collide with it, and counts
 * each one toward a survive objective. Once that objective fails, it spawns a chain of explosions
 * from the last hit position every 0.4 s, hides its Pivot near the end, then kills the hero. Init
 * resets the counters because instances come from a pool.
 */
using UnityEngine;

public class Trap_LightScreen : Trap
{
    public float damage;

    private bool Dying;

    private Vector3 bombFirstPos;

    private float BombCooldownTime;

    private float BombCooldown = 0.4f;

    private int BombCount = 4;

    private Vector3 randomDeltaPos = Vector3.zero;

    public override void Init(GameObjectPool pool)
    {
        this.pool = pool;
        InitData();

        Dying = false;
        BombCount = 4;
        BombCooldownTime = 0;
        randomDeltaPos = Vector3.zero;
        // The Pivot is shown again because the bomb chain hides it.
        this.transform.FindChild("Pivot").gameObject.SetActive(true);

    }

    protected override void InitData()
    {
        // This replaces the base data load entirely, so no zombie data is read and the only setup
        // is registration and damage.
        if (BattleScene.Instance != null)
        {
            BattleScene.Instance.lightScreen = this;

            if (BattleScene.Instance.hero != null && BattleScene.Instance.hero.IsHero())
            {
                Hero currHero = BattleScene.Instance.hero as Hero;
                // Damage is 10% of the hero's max life times the level damage scale, so 1000 × 0.1
                // × 1.5 gives 150.
                damage = currHero.lifeMax * 0.1f * BattleScene.Instance.levelData.DamageScale;
            }

        }
    }

    protected override void Update()
    {
        if (Dying)
            return;

        // Starting from 4, bombs fire at counts 4 down to 0, five in all. On the frame after the
        // count drops below zero the hero is killed, and Dying stops further updates.
        if (BombCount < 0)
        {
            Dying = true;
            OnAttack();
        }
        else
        {
            QuestObjective_Survive survive = BattleScene.Instance.quest.objectives as QuestObjective_Survive;
            if (survive != null && survive.isFailed)
            {

                // The cooldown starts at 0 and must go below zero, so the first bomb comes on the
                // second frame after failure, then one every 0.4 s.
                if (BombCooldownTime < 0)
                {
                    GameObject bombAnimObject = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionBaozhaFilePath);
                    DamageBody bombDamageBody = bombAnimObject.GetComponent<DamageBody>();
                    // The explosion's damage component is switched off before it is placed.
                    if (bombDamageBody != null)
                        bombDamageBody.enabled = false;

                    AudioManager.PlaySound(AudioManager.Big_BoomFilePath);

                    TransformExtension.AttachChild(BattleScene.Instance.enemiesRoot, bombAnimObject.transform, false);
                    bombAnimObject.transform.localScale = Vector3.one;
                    bombAnimObject.transform.localRotation = Quaternion.identity;
                    // The offset drawn for the previous bomb is used here, so the first bomb lands
                    // exactly at bombFirstPos.
                    bombAnimObject.transform.position = bombFirstPos + randomDeltaPos;

                    float random = UnityEngine.Random.Range(-1.7f, 0.3f);
                    // random lies between -1.7 and 0.3, so the x offset runs from -2.7 to -0.7
                    // with y equal to random. For example, -0.5 gives (-1.5, -0.5).
                    randomDeltaPos = new Vector3(random - 1.0f, random, 0);
                   
                    BombCount -= 1;
                    BombCooldownTime = BombCooldown;

                    // The Pivot is hidden after the fourth bomb, which leaves one more to go.
                    if (BombCount == 1)
                        this.transform.FindChild("Pivot").gameObject.SetActive(false);
                }
                else
                {
                    BombCooldownTime -= Time.deltaTime;
                }
            }         
        }  
    }

    public override void OnAttack()
    {
        // A hero in auto battle returns to its default state, any other goes to Other, before Die
        // is called.
        if (BattleScene.Instance.GetHero().autoBattle)
            BattleScene.Instance.GetHero().ChangeState(BattleScene.Instance.GetHero().defaultState);
        else
            BattleScene.Instance.hero.ChangeState(HeroState.Other);

        BattleScene.Instance.hero.Die();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Character character = collision.gameObject.GetComponent<Character>();

        if (character == null)
            return;

        // Poison gas zombies are ignored. Any other zombie takes damage at scale 1, shakes the
        // camera and adds one to the objective count.
        if (character.IsZombie() && Util.GetOriginalID(character.id) != (int)ZombieDataId.PoisionGas)
        {
            character.TakeDamageByScale(1);
			CameraManager.Instance.ShakeScreen(0, 0.07f, 0.87f, 5, true);


            QuestObjective_Survive objective = BattleScene.Instance.quest.objectives as QuestObjective_Survive;
            if (objective != null)
                objective.targetParamCount += 1;

            // The last hit position becomes the start of the explosion chain.
            bombFirstPos = character.transform.position;
        }

    }
}
