/*
 * A trigger portal plays tweener group 3 when the main hero (ZhuJue type) enters. The finish
 * callback OnPlay3Finish builds the next street, plays group 4 and broadcasts the endless level
 * finish message. Portals whose data is not LevelControl hide their root and disable their
 * collider after building, then go back to the pool once group 4 finishes. Init must run first
 * because it loads the data by id that the callbacks read.
 */
using UnityEngine;
using Broadcast;

public class Portal : SceneObject
{
    public int id;
    public SceneStreetDate streetDate;
    public PlayAllTweenerWhenEnable playTweener;

    protected GameObjectPool pool;
    public GameObject root;

    public ZombieData data;

    public virtual void Init(GameObjectPool pool)
    {
        this.pool = pool;
        InitData();

        root.SetActive(true);
        GetComponent<BoxCollider2D>().enabled = true;
    }

    protected virtual void InitData()
    {
        data = DataManager.Zombies.GetObject(id);
        if(data == null)
        {
            throw new UnityException("Can't find trap data");
        }
        streetDate.StreetId = data.ZombieLevel;
        // An OffsetX of -1 marks the offset as unset, so BuildStreet will use the portal's own
        // local x instead.
        streetDate.OffsetX = -1;
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (BattleScene.Instance.isComplete)
            return;
        Character enemy = other.GetComponent<Character>();

        if(enemy != null && enemy.type == (int)CharacterType.ZhuJue)
        {
            playTweener.Play(3);
        }
    }

    public virtual void BuildStreet()
    {
        // This snapshots the controller's current street data. After the build it replaces
        // streetDate, so a later build from this portal uses the street that was current before
        // this one.
        SceneStreetDate temp = new SceneStreetDate() { StreetId = StreetControl.Instance.currSceneStreetDate.StreetId, OffsetX = StreetControl.Instance.currSceneStreetDate.OffsetX };
        if (streetDate.OffsetX < 0)
        {
            streetDate.OffsetX = this.transform.localPosition.x;
        }

        StreetControl.Instance.BuildStreet(this, streetDate);
        streetDate = temp;

        playTweener.Play(4);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ENDLESS_LEVEL_FINISH.ToString());
    }

    public virtual void OnPlay3Finish()
    {
        BuildStreet();
        // When LevelControl is false, the root is deactivated and the collider disabled, so the
        // trigger no longer fires for this portal.
        if(!data.LevelControl)
        {
            root.SetActive(data.LevelControl);
            GetComponent<BoxCollider2D>().enabled = false;
        }   
    }

    public virtual void OnPlay4Finish()
    {
        if (!data.LevelControl)
            MyDestroy();
    }

    /// <summary>
    /// The object is returned to the pool given to Init, or destroyed if it was never given one.
    /// </summary>
    public virtual void MyDestroy()
    {
        if(pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }
}
