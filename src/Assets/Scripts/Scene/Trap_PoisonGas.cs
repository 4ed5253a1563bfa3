/*
 * A camera-following gas sits 4 units left of the camera and damages only the hero. It alternates
 * between an active phase, run by the inherited interval timer, and a hidden phase started by
 * IntervalDisappear that lasts disappearTime seconds of battle play time. Each activation stops
 * attacking, hides the particles and adds an extra prefab whose callback turns them back on.
 * OpenGas creates one shared instance or reactivates the existing one.
 */
using UnityEngine;

public class Trap_PoisonGas : Trap
{

	/// <summary>
	/// This is static, so a change affects every instance.
	/// </summary>
	public  static float disappearTime = 30.0f;
    private float _disappearTime = 0;

	private float lastPlayTime = 0;

    public ParticleSystem ParticleControl;
	
	public override void Init(GameObjectPool pool)
    {
        base.Init(pool);

        Vector3 pos = CameraManager.Instance.transform.position - new Vector3(4, 0, 0);
        pos.z = 0;
        transform.position = pos;
        PoisonGasInfo();
        // Setting the counter to the full duration puts Update into its active branch.
        _disappearTime = disappearTime;
    }

    protected override void Update()
    {
        Vector3 pos = CameraManager.Instance.transform.position - new Vector3(4, 0, 0);
        pos.z = 0;
        transform.position = pos;

		// A counter below disappearTime means the gas is hidden, and elapsed play time is measured
		// from IntervalDisappear. Hidden at PlayTime 100 with the default 30, it reactivates at
		// 130.
		if(_disappearTime < disappearTime)
		{
			_disappearTime = BattleScene.Instance.PlayTime - lastPlayTime;
			if(_disappearTime >= disappearTime)
			{
				PoisonGasInfo();
				_disappearTime = disappearTime;
				return;
			}
		}
		else 
		{
			// This active branch repeats the base trap timer.
			if (!_canAttack)
	            return;
	        if (damageInterval <= 0)
	        {
	            return;
	        }
	        _damageInterval -= Time.deltaTime;
	        if (_damageInterval < 0)
	        {
	            OnAttack();
	            _damageInterval = damageInterval;
	        }
		}
        

		
    }

    public override void OnAttack()
    {
        if (BattleScene.Instance.isComplete)
            return;
        Character hero = BattleScene.Instance.hero;
        if (hero == null)
            return;

        // Values below 1 are used as a fraction of life, such as 0.05, and values of 1 or more as
        // flat damage.
        if (_damageToHero < 1)
        {
            hero.TakeDamageByScale(_damageToHero);
        }
        else
        {
            hero.TakeDamage(_damageToHero);
        }       

        if (attackSoundFilePath != null)
            AudioManager.PlaySound(attackSoundFilePath);
    }

	public  virtual void IntervalDisappear()
	{
		OnStopAttack();
		lastPlayTime = BattleScene.Instance.PlayTime;
		// Resetting to 0 switches Update to the hidden branch.
		_disappearTime = 0;
        ParticleEnable(false);
	}

    public void ParticleEnable(bool show)
    {
        var emission = ParticleControl.emission;
        emission.enabled = show;
    }

	public virtual void 	PoisonGasInfo()
	{
        
        OnStopAttack();
        ParticleEnable(false);
        // The prefab is added with delay 0 and lastTime 2 under the battle UI. Particles and
        // attacking come back only when the callback given to the coroutine runs.
        AddExtraPrefab(PoolManager.PoisonFasFilePath, new Vector3(0, 0, +2), 0, 2, BattleUIController.Instance.transform, () =>
        {
            ParticleEnable(true);
            OnCanAttack();
        });

	
   }
    /// <summary>
    /// Unlike the base, enabling attack does not strike right away, so the first hit waits for the
    /// interval countdown.
    /// </summary>
    public override void OnCanAttack()
    {
        _canAttack = true;
    }

    public override void OnDead()
    {
        if (_ExtraPrefab != null)
        {
            // The keys are copied into a list, so the loop does not enumerate _ExtraPrefab itself
            // while entries are destroyed by key.
            System.Collections.Generic.List<string> _keys = new System.Collections.Generic.List<string>(_ExtraPrefab.Keys);
            foreach (string key in _keys)
            {
                Util.DestroyExtraPrefab(this, key);
            }
            _ExtraPrefab = null;
        }
        base.OnDead();
    }

    public virtual void AddExtraPrefab(string PrefabPath, Vector3 pos, float delayTime = 0, float lastTime = -1, Transform parentRoot = null, System.Action callback = null)
    {
        StartCoroutine(Util.CoroutineDestroyExtraPrefab(this, PrefabPath, pos, delayTime, lastTime, parentRoot, callback));
    }

    public static void OpenGas()
    {
        // An existing gas is reactivated instead of a second one being created.
        if (BattleScene.Instance.scenePoisonGas != null)
        {
            BattleScene.Instance.scenePoisonGas.PoisonGasInfo();
            return;
        }
            

        ZombieData data = DataManager.Zombies.GetObject((int)ZombieDataId.PoisonGas);
        Transform gas = PoolManager.Instance.BorrowResource(data.PrefabPath).transform;
        gas.GetComponent<Trap_PoisonGas>().Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
        BattleScene.Instance.scenePoisonGas = gas.GetComponent<Trap_PoisonGas>();
        gas.parent = BattleScene.Instance.enemiesRoot;
        gas.localScale = Vector3.one;
           
    }
}
