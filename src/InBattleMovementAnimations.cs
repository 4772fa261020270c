/*
 * Moves a battler between three stored stops, launches arcing projectiles and item throws, and
 * applies buffs, reporting results to a shared BattleLoader fetched from a PlayMaker global. Awake
 * caches the start point and derives the middle and close stops from the rival's position, so
 * every later move depends on it having run. MoveEntity picks a movement coroutine from a
 * destination code; each steps the transform at movementSpeed units per second, snaps onto its
 * target and then updates position. Projectile coroutines end by destroying the projectile and
 * calling the hit path, while an item throw waits for Use before it flies.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class InBattleMovementAnimations : MonoBehaviour
{
    public BattleLoader initScript;
    public Transform thisT;
    public Transform rivalT;
    public GameObject caster;
    public GameObject casterHideable;
    public GameObject itemCaster;
    public GameObject projectile;

    public bool player;
    public bool idle;
    public bool antiSpam;
    public bool projectileExists;

    public enum Position 
    {
        Initial,
        Middle,
        Close
    }
    /// <summary>
    /// Updated only when a movement coroutine finishes, so during a move it still holds the stop
    /// being left.
    /// </summary>
    public Position position;

    public int attackTimes;

    /// <summary>
    /// Subtracted from the lerp fractions in Awake, so a larger value stops this battler farther
    /// from its rival.
    /// </summary>
    public float reachDistance;

    private float weaponLenght;

    public int mainPower;
    public int effectPower;
    public int duration;
    public int effectState;

    private bool throwItem;

	/// <summary>
	/// Overwritten in Awake with the transform's starting position, so this inspector value has no
	/// effect.
	/// </summary>
	public Vector3 initialPosition = new Vector3(0f,0f,0f);
	public Vector3 middlePosition = new Vector3(0f,0f,0f);
	public Vector3 closePosition = new Vector3(0f,0f,0f);

    public Vector3 initialRotation = new Vector3(0f, 0f, 0f);

    public float movementSpeed = 1.75f;

    void Awake()
    {
        initialPosition = transform.position;
        // Precondition: the PlayMaker global named BattleLoader must hold a BattleLoader, or this
        // cast throws.
        initScript = (BattleLoader)FsmVariables.GlobalVariables.FindFsmObject("BattleLoader").Value;
        thisT = transform;

        if(player)
        {
            // The rival transform is the first child of the first child of the opposing battler
            // object.
            rivalT = initScript.enemyBattler.transform.GetChild(0).transform.GetChild(0).transform;
            // Only the first enemy of the current troop is consulted; the player side reads
            // playerReachDistance, the enemy side reads reachDistanceToPlayer.
            reachDistance = initScript.databaseScript.enemies[initScript.databaseScript.troops[initScript.troopId].enemyID[0]].playerReachDistance;
        }
        else
        {
            rivalT = initScript.playerBattler.transform.GetChild(0).transform.GetChild(0).transform;
            reachDistance = initScript.databaseScript.enemies[initScript.databaseScript.troops[initScript.troopId].enemyID[0]].reachDistanceToPlayer;
        }

        // Example: reachDistance 0.1 puts the close stop 0.65 and the middle stop 0.3 of the way
        // to the rival; Vector3.Lerp clamps its fraction to 0..1, so a reachDistance above 0.4
        // leaves the middle stop at the start.
        closePosition = Vector3.Lerp(thisT.position, rivalT.transform.position, 0.75f - reachDistance);
        middlePosition = Vector3.Lerp(thisT.position, rivalT.transform.position, 0.4f - reachDistance);

        initialRotation = transform.eulerAngles;

        if(player)
        {
            // Only the player speeds up with reach, for example 1.75 + 5 × 0.1 = 2.25 units per
            // second.
            movementSpeed += 5f * reachDistance;
        }
    }

    public void StartMovement()
    {
        // The destination code is always read from the player's animator, whichever side this
        // component drives.
        MoveEntity(initScript.playerAnimator.GetInteger("Destination"));
    }

    /// <summary>
    /// Codes 0 to 4 map to the five moves below; any other value starts nothing.
    /// </summary>
    public void MoveEntity(int destination)
    {
        switch(destination)
        {
            case 0:
                StartCoroutine(InitialToClose(33f));
                break;
            case 1:
                StartCoroutine(CloseToInitial(33f));
                break;
            case 2:
                StartCoroutine(MiddleToClose(15f));
                break;
            case 3:
                StartCoroutine(MiddleToInitial(33f));
                break;
            case 4:
                StartCoroutine(CloseToMiddle(15f));
                break;
        }
    }

    /// <summary>
    /// For the player, the attack uses the skill values currently held on BattleLoader at the
    /// moment of the hit.
    /// </summary>
    public void Hit()
    {
        if(player)
        {
            initScript.RemoveAttackAnnounce();

            initScript.CastAttack(initScript.applySkill, initScript.applySkillAttack, initScript.applySkillTimes);
        }
        else
        {
            initScript.CastEnemyAttack();
        }
    }

    /// <summary>
    /// Unlike Hit, the player path uses the skill values captured when the projectile was launched
    /// and leaves the attack announcement alone, since Projectile already removed it.
    /// </summary>
    public void HitProjectile(int realSkill, int realHit, int realTime)
    {
        if(player)
        {
            initScript.CastAttack(realSkill, realHit, realTime);
        }
        else
        {
            initScript.CastEnemyAttack();
        }
    }

    public void Projectile(float speed)
    {
        initScript.RemoveAttackAnnounce();
        projectileExists = true;

        // Spawned at the caster with the prefab's own rotation and parented under the player
        // battler.
        GameObject newProjectile = Instantiate(projectile, caster.transform.position, projectile.transform.rotation, initScript.playerBattler.transform);

        // The skill values are passed now, so changes to BattleLoader's fields while the
        // projectile flies do not alter this hit; an arc of 0.01 gives an almost straight path.
        StartCoroutine(CastProjectile(4.5f + speed , newProjectile, initScript.applySkill, initScript.applySkillAttack, initScript.applySkillTimes, 0.01f));
    }

    public void ProjectileEnemy(float arc)
    {
        GameObject newProjectile = Instantiate(projectile, caster.transform.position, projectile.transform.rotation, initScript.enemyBattler.transform);

        StartCoroutine(CastEnemyProjectile(4.5f, newProjectile, arc));
    }

    public void ProjectileEnemyFast(float arc)
    {
        GameObject newProjectile = Instantiate(projectile, caster.transform.position, projectile.transform.rotation, initScript.enemyBattler.transform);

        // Same as ProjectileEnemy but at 6 instead of 4.5 units per second along x.
        StartCoroutine(CastEnemyProjectile(6f, newProjectile, arc));
    }

    public IEnumerator InitialToClose(float time)
    {
        // MoveTowards never overshoots, so the loop ends within 0.01 of the target and the snap
        // below removes the remainder.
        while(Vector3.Distance(transform.position, closePosition) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, closePosition, movementSpeed * Time.deltaTime);

            yield return 0;
        }

        transform.position = closePosition;

        position = Position.Close;

        if(!player)
        {
            // The enemy's animator waits on this trigger before moving on from the approach.
            initScript.enemyAnimator.SetTrigger("Reached");
        }
    }

    public IEnumerator CloseToInitial(float time)
    {
        // Negating the yaw turns the battler around for the retreat, and the matching negation
        // after the loop restores it, for example 30 becomes -30 and then 30 again.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, -transform.eulerAngles.y, transform.eulerAngles.z);

        while (Vector3.Distance(transform.position, initialPosition) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, initialPosition, movementSpeed * Time.deltaTime);

            yield return 0;
        }

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, -transform.eulerAngles.y, transform.eulerAngles.z);

        transform.position = initialPosition;

        position = Position.Initial;

        // Only moves that end at the initial stop report the end of movement to BattleLoader.
        StartCoroutine(initScript.MovementEnd(player));

        if (!player)
        {
            initScript.enemyAnimator.SetTrigger("Reached");
        }
    }

    public IEnumerator MiddleToClose(float time)
    {
        while (Vector3.Distance(transform.position, closePosition) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, closePosition, movementSpeed * Time.deltaTime);

            yield return 0;
        }

        transform.position = closePosition;

        position = Position.Close;
    }

    public IEnumerator MiddleToInitial(float time)
    {
        while (Vector3.Distance(transform.position, initialPosition) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, initialPosition, movementSpeed * Time.deltaTime);

            yield return 0;
        }

        transform.position = initialPosition;

        position = Position.Initial;

        StartCoroutine(initScript.MovementEnd(player));
    }

    public IEnumerator CloseToMiddle(float time)
    {
        while (Vector3.Distance(transform.position, middlePosition) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, middlePosition, movementSpeed * Time.deltaTime);

            yield return 0;
        }

        transform.position = middlePosition;

        position = Position.Middle;
    }

    public IEnumerator CastProjectile(float speed, GameObject projectile , int realSkill, int realHit, int realTime, float arc)
    {
        var startPos = projectile.transform.position;

        // Only the x gap ends the flight, and the target is re-read each frame, so the projectile
        // follows a moving target.
        while(Mathf.Abs((projectile.transform.position - initScript.enemyTarget.transform.position).x) >= 0.02)
        {
            var x0 = startPos.x;
            var x1 = initScript.enemyTarget.transform.position.x;
            var dist = x1 - x0;
            var nextX = Mathf.MoveTowards(projectile.transform.position.x, x1, speed * Time.deltaTime);
            var baseY = Mathf.Lerp(startPos.y, initScript.enemyTarget.transform.position.y, (nextX - x0) / dist);
            // The parabola is zero at x0 and x1 and equals arc at the midpoint: with x0 0, x1 4,
            // arc 1 and nextX 2, the height is 2 × -2 / (-0.25 × 16) = 1.
            var arcHeight = arc * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            var nextPos = new Vector3(nextX, baseY + arcHeight, projectile.transform.position.z);

            // Rotate to face the next position, and then move there
            projectile.transform.rotation = initScript.LookAt2D(nextPos - projectile.transform.position);
            projectile.transform.position = nextPos;

            yield return 0;
        }

        // Snap to the target before destroying the projectile, then apply the hit only after it
        // has arrived.
        projectile.transform.position = initScript.enemyTarget.transform.position;

        projectileExists = false;

        Destroy(projectile);

        HitProjectile(realSkill, realHit, realTime);
    }

    public IEnumerator CastEnemyProjectile(float speed, GameObject projectile, float arc)
    {
        var startPos = projectile.transform.position;
        // Unlike the player version, the end point is captured once, so the projectile flies to
        // where the player target was at launch.
        var endPos = initScript.playerTarget.transform.position;

        while (Mathf.Abs((projectile.transform.position - endPos).x) >= 0.02)
        {
            var x0 = startPos.x;
            var x1 = endPos.x;
            var dist = x1 - x0;
            var nextX = Mathf.MoveTowards(projectile.transform.position.x, x1, speed * Time.deltaTime);
            var baseY = Mathf.Lerp(startPos.y, endPos.y, (nextX - x0) / dist);
            var arcHeight = arc * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            var nextPos = new Vector3(nextX, baseY + arcHeight, projectile.transform.position.z);

            // Rotate to face the next position, and then move there
            projectile.transform.rotation = initScript.LookAt2D(nextPos - projectile.transform.position);
            projectile.transform.position = nextPos;

            yield return 0;
        }

        projectile.transform.position = endPos;

        projectileExists = false;

        Destroy(projectile);

        // For an enemy battler, Hit goes to CastEnemyAttack, the same path HitProjectile takes.
        Hit();
    }

    /// <summary>
    /// Zero hides the object; any other value shows it.
    /// </summary>
    public void HideCaster(int enabled)
    {
        if (enabled == 0)
        {
            casterHideable.active = false;
        }
        else
        {
            casterHideable.active = true;
        }
    }

    /// <summary>
    /// Releases a UseItemArc coroutine that is waiting for the throw signal.
    /// </summary>
    public void Use()
    {
        throwItem = true;
    }

    public void GetItem()
    {
        // Passing false keeps the prefab's local offsets, placing the item relative to the item
        // caster.
        GameObject newProjectile = Instantiate(projectile, itemCaster.transform, false);

        StartCoroutine(UseItemArc(0.4f, newProjectile, 1.1f));
    }

    public IEnumerator UseItemArc(float speed, GameObject projectile, float arc)
    {
        // Waits a frame at a time until Use is called; resetting the flag afterwards means each
        // Use releases one throw.
        while(!throwItem)
        {
            yield return 0;
        }

        // Reparenting detaches the item from the item caster so it stops following it during the
        // flight.
        projectile.transform.SetParent(initScript.playerBattler.transform);

        throwItem = false;

        var startPos = projectile.transform.position;

        while (Mathf.Abs((projectile.transform.position - initScript.playerTarget.transform.position).x) >= 0.02)
        {
            var x0 = startPos.x;
            var x1 = initScript.playerTarget.transform.position.x;
            var dist = x1 - x0;
            var nextX = Mathf.MoveTowards(projectile.transform.position.x, x1, speed * Time.deltaTime);
            var baseY = Mathf.Lerp(startPos.y, initScript.playerTarget.transform.position.y, (nextX - x0) / dist);
            var arcHeight = arc * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            var nextPos = new Vector3(nextX, baseY + arcHeight, projectile.transform.position.z);

            projectile.transform.position = nextPos;

            yield return 0;
        }

        projectile.transform.position = initScript.playerTarget.transform.position;

        // On arrival a heal particle spawns on the player target, the buff is applied, and card
        // input is restored.
        Instantiate(initScript.healParticle, initScript.playerTarget.transform, false);

        ApplyBuff();

        Destroy(projectile);

        initScript.canClick = true;
        initScript.EndarkCards(false);
    }

    public void ApplyBuff()
    {
        // -1 means no existing entry for this effect state was found in the buff list.
        int auxBuff = -1;

        // Codes outside 10, 12 and 15 have no immediate effect here but can still become timed
        // buffs below.
        switch (effectState)
        {
            case 10: // Manual heal
                initScript.HPManualRecover(true, mainPower);
                break;
            case 15: // Add evasion
                initScript.GetEvasion();
                break;
            case 12:
                initScript.FocusCards(effectPower, mainPower);
                initScript.canClick = true;
                initScript.EndarkCards(false);
                break;
        }

        // A matching buff has its duration and power overwritten rather than added to; a new entry
        // records the buff UI container's current child count as its childOrder, which the refresh
        // path uses to find its UI element.
        if (duration > 0)
        {
            for (int i = 0; i < initScript.playerBuffs.Count; i++)
            {
                if (initScript.playerBuffs[i].buff == effectState)
                {
                    auxBuff = i;
                    break;
                }
            }

            if (auxBuff == -1)
            {
                initScript.playerBuffs.Add(new Buffs(duration, effectPower, 0, effectState, false, initScript.playerBuffsUI.transform.childCount));

                StartCoroutine(initScript.AppearBuff(effectState, duration, true, false, effectPower));
            }
            else
            {
                initScript.playerBuffs[auxBuff].duration = duration;
                initScript.playerBuffs[auxBuff].effectPower = effectPower;
                StartCoroutine(initScript.UpdateBuff(initScript.playerBuffsUI.transform.GetChild(initScript.playerBuffs[auxBuff].childOrder).GetChild(0).transform, duration));
            }
        }

        if (initScript.isTutorial)
        {
            initScript.SeeEffect();
        }
    }

    /// <summary>
    /// Overwrites this component's duration, effectPower and effectState, so a later ApplyBuff here
    /// uses these values.
    /// </summary>
    public void ApplyRage()
    {
        int auxBuff = -1;

        duration = 1;
        effectPower = 25;
        effectState = 6;

        for (int i = 0; i < initScript.enemyBuffs.Count; i++)
        {
            if (initScript.enemyBuffs[i].buff == effectState)
            {
                auxBuff = i;
                break;
            }
        }

        if (auxBuff == -1)
        {
            initScript.enemyBuffs.Add(new Buffs(duration, effectPower, 0, effectState, false, initScript.enemyBuffsUI.transform.childCount));
            StartCoroutine(initScript.AppearBuff(effectState, duration, false, false, effectPower));
        }
        else
        {
            initScript.enemyBuffs[auxBuff].duration = duration;
            initScript.enemyBuffs[auxBuff].effectPower = effectPower;
            StartCoroutine(initScript.UpdateBuff(initScript.enemyBuffsUI.transform.GetChild(initScript.enemyBuffs[auxBuff].childOrder).GetChild(0).transform, duration));
        }
    }

    public void DashSound()
    {
        initScript.PlayDashSound();
    }

    public void PlayThrow()
    {
        // Sound components are indexed in the order GetComponents returns them; index 0 is shared
        // with Aleteo and index 1 is used by RageSound.
        GetComponents<CustomSoundPlay>()[0].PlaySound();
    }

    public void RageSound()
    {
        GetComponents<CustomSoundPlay>()[1].PlaySound();
    }

    public void Aleteo()
    {
        GetComponents<CustomSoundPlay>()[0].PlaySound();
    }

    public void PlayIndexSound(int index)
    {
        GetComponents<CustomSoundPlay>()[index].PlaySound();
    }
}
