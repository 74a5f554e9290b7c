/*
 * Drives one enemy from a dormant, countdown-gated wait into an active state. Once active, each
 * physics step it chooses attack, move or idle from the target distance and a line-of-sight
 * raycast, writes Animator booleans, and acts on whatever state animator layer 0 reports. Static
 * fields shared by every instance cap how many enemies count as active and scale the speeds. Init
 * must run before activation or any per-step logic, because it fetches the Animator, WeaponControl
 * and MoveControl. Steering uses short raycasts against the mover's collider mask, and any tagged
 * enemy those rays hit is woken up.
 */
using UnityEngine;

[System.Serializable]
public partial class EnemyControl : MonoBehaviour{
    [System.NonSerialized]
    public static float speedBoost = 1.0f;
    [System.NonSerialized]
    private static int maxActiveEnemyCount = 10;
    [System.NonSerialized]
    private static int maxIdelCount = 3;
    public bool hide = true;
    public int style = 0;
    public float speedMove = 2.0f;
    public float speedRotation = 4.0f;
    [System.NonSerialized]
    public static int activeEnemyCount = 0;
    [Header("Range Settings")]
    public float rangeActivation = 10.0f;
    /// <summary>
    /// Within this distance an enemy activates even without line of sight; at 0 only an exact
    /// overlap qualifies, so visibility is normally required.
    /// </summary>
    public float distanceActivation = 0f;
    public float rangeChasing = 20.0f;
    public float rangeAttack = 3.0f;
    public float rangeMin = 3.0f;
    public float rangeMax = 15.0f;
    [Header("Ray Collision Settings")]
    [Tooltip("Position Rays for collide")]
    public Vector3 positionCollide = new Vector3 (0,0.3f,0);
    public float forwardCollide = 3.0f;
    public float sideCollide = 2.0f;
    public float backCollide = 3.0f;
    public float heightCollide = 0.025f;
    [Header("Other Settings")]
    public bool canFly = false;
    public float heightFly = 2.0f;
    public float heightAttack = 1.5f;
    public bool rotateVertical = false;
    public float verticalDelay = 0f;
    /// <summary>
    /// Positive means counting down, 0 triggers an activation check, and -1 means the activation
    /// condition was met and only the active cap still blocks it.
    /// </summary>
    private int idleCount = maxIdelCount;
    internal GameObject player;
    internal PlayerControl playerControl;
    internal bool init;
    internal Vector3 speed;
    internal Animator animator;
    internal bool inactive = true;
    internal bool turnFlag = false;
    internal int moveDir = 1;
    internal LayerMask maskAttack;
    internal LayerMask mask;
    internal LayerMask maskVisible;
    private LayerMask hiddenMask;
    internal int stateIdle = Animator.StringToHash("Base Layer.Idle");
    internal int stateMove = Animator.StringToHash("Base Layer.Move");
    internal int stateAttack = Animator.StringToHash("Base Layer.Attack");
    internal int stateWound = Animator.StringToHash("Base Layer.Wound");
    internal WeaponControl weapon;
    internal MoveControl mover;
    internal Vector3 respawnPoint = new Vector3 (0,0,0);
    internal Vector3 targetPos = new Vector3 (0,0,0);
    internal Vector3 targetDir = new Vector3 (0,0,1);
    internal float targetDistance;
    internal Vector3 viewPos = new Vector3 (0,0,0);
    internal Vector3 collidePos = new Vector3 (0,0,0);
    internal string targetName = "Player";
    internal bool isTargetVisible;
    internal bool isCollideForward;
    internal bool isCollideLeft;
    internal bool isCollideRight;
    internal bool isCollideGround;
    internal float meleeAttack;
    internal float rangedAttack;
    internal bool destroyFlag;
    private int visibleFlag;    // 0-not initialized, 1-visible, -1-not visible
    public static void SetSpeedBooster(float b) => speedBoost = b;
    public virtual void Awake() {
        // Holds the layer index, not a bitmask, so InitHidden(false) can put the object back on
        // its original layer after the Hidden layer.
        hiddenMask = gameObject.layer;
        maskVisible = LayerMask.GetMask("Default","Floor","Player");
    }
    /// <summary>
    /// Disabling the component is how a missing dependency reaches Init, which reads enabled back
    /// into init.
    /// </summary>
    public virtual void CheckComponent(Component comp, string compName) { if (comp == null) {MonoBehaviour.print("EnemyrControl needs "+compName+" component!"); enabled = false;}}
    public virtual void Start() {
        // Requires GameManager.game.player to exist before any enemy starts.
        player = GameManager.game.player.gameObject;
        InitHidden(true);
        speedMove *= speedBoost;
        speedRotation *= speedBoost;
    }
    public virtual void FixedUpdate() {
        int stateCurrent = 0;
        bool collide = true;
        bool attackFlag = false;
        // TestInactive returns true on every step until inactive is cleared, including the step on
        // which Activate runs.
        if (TestInactive()) return;  // run only active enemy
        stateCurrent = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
        // set simple vergent values
        UpdateViewPosition();       // view positionCollide 
        SetTarget(player.transform.position,heightAttack);  // default set player as target 
        attackFlag = IsTargetVisible(maskAttack);
        // if player is dead patrol on last point
        if (playerControl != null && playerControl.GetLife() <= 0) {SetTarget(respawnPoint,heightAttack); collide = false;}
        // process animator
        if (collide && targetDistance <= rangeAttack && attackFlag != false) {
            animator.SetBool("Attack",true);
            animator.SetBool("Move",false);
        } else {
            // When the player is dead (collide false) moving starts true; otherwise move when
            // beyond rangeMin, or when the target is visible. The result is then limited to the
            // larger of rangeMax and rangeChasing. With rangeMin 3, rangeMax 15 and rangeChasing
            // 20: at 2 units and not visible it stays put, at 18 it moves, and at 25 it stops.
            bool moveFlag = !collide; 
            if (collide) moveFlag =(targetDistance >= rangeMin);
            if (!moveFlag) moveFlag = attackFlag;
            if (moveFlag)  {
                moveFlag = targetDistance <= rangeMax;
                if (!moveFlag) moveFlag = targetDistance <= rangeChasing;
            }
            // attackFlag is reused to carry the move decision into the Move parameter.
            attackFlag = moveFlag;
            animator.SetBool("Attack",false);
            animator.SetBool("Move",attackFlag);
        }
	    // process EnemyControl state
        if (stateCurrent == stateIdle)  StopAttack();
        else if (stateCurrent == stateMove) { // move
            StopAttack();
            // Near the respawn point while patrolling, or beyond chase range, the target is
            // replaced. The else belongs to the inner if: it picks the player when the
            // ScoreControl difference is below the cap, and otherwise a point 20 units straight
            // ahead at zero height.
            if ((!collide && targetDistance <= rangeMin) || !(targetDistance <= rangeChasing))
                if (ScoreControl.GetMaxEnemies() - ScoreControl.GetEnemies() < maxActiveEnemyCount)
                    SetTarget(player.transform.position,heightAttack);
                else
                    SetTarget(transform.position + transform.forward * 20, 0);
            MoveToTarget(true);
            // Runs after moving, so a step that ends outside enclosing geometry is undone at once
            // by returning to respawnPoint.
            FixOutOfMaze();
        }
        else if (stateCurrent == stateAttack) { // attack
            animator.SetBool("Wound",false);
            // Clears horizontal speed, so during an attack only gravity or flight height changes
            // the position.
            MoveToVertical();       // for choping and flying surface
            RotateToTarget(true);   // only for target enemy
            Attack();
        } else if (stateCurrent == stateWound) animator.SetBool("Wound",false);
    }
    private void SetVisible(bool v) {
        // visibleFlag starts at 0, so the first call always applies, whichever value is passed.
        int newVisibleFlag = !v ? -1 : 1;
        if (visibleFlag == newVisibleFlag) return;  // already set visible
        visibleFlag = newVisibleFlag;
        EnableComponents(visibleFlag == 1);
        GameUtils.SetVisible(gameObject,visibleFlag == 1);
    }
    private bool TestInactive() {
        bool inFlag = false;
        float targetDistSqr;
        if (!inactive) return false; // is active
        if (idleCount > 0) {
            idleCount--;
            return true;  // still wait for activation period
        }
        // On a check, while hide is still true the enemy stays invisible even if it sees the
        // player. Example with rangeActivation 10 and the player at 12 units: 144 > 100, so it
        // keeps waiting.
        if (idleCount == 0) {
            idleCount = maxIdelCount;
            Init();
            UpdateViewPosition();       // view positionCollide 
            SetTarget(player.transform.position,heightAttack);  // default set player as target 
            inFlag = IsTargetVisible(maskVisible);
            SetVisible(!hide && inFlag);
            targetDistSqr = (player.transform.position - transform.position).sqrMagnitude;
            if (targetDistSqr > rangeActivation*rangeActivation) return true;
            else if (inFlag || targetDistSqr <= distanceActivation*distanceActivation) idleCount = -1;
            else return true;
        }
        // Reached with idleCount at -1. On later steps the check block is skipped and inFlag stays
        // false, so only a free slot under the cap activates it.
        if (activeEnemyCount < maxActiveEnemyCount || (!hide && inFlag != false)) Activate(1);
        return true;    // enemy is inactive
    }
    /// <summary>
    /// Passing false also clears hide, so every later call returns at once and the enemy stays
    /// visible.
    /// </summary>
    private void InitHidden(bool h) {
        if (hide == false) return;  // always visible
        if (h)  {   // hide object
            gameObject.layer = LayerMask.NameToLayer("Hidden");
            EnableComponents(false);
        }
        else {  // restore layer and components
            gameObject.layer = hiddenMask;
            EnableComponents(true);
            hide = false;       // set visible
        }
        // hide or show object
        GameUtils.SetVisible(gameObject, !h);
    }
    /// <summary>
    /// Guarded by init, so a successful setup runs only once. After a failed component check, init
    /// stays false and a later call retries.
    /// </summary>
    public virtual void Init() {
        if (init) return;
        animator = (Animator)GetComponentInChildren(typeof(Animator));
        weapon = (WeaponControl)GetComponent(typeof(WeaponControl));
        mover = (MoveControl)GetComponent(typeof(MoveControl));
        playerControl = (PlayerControl)GameManager.game.player.gameObject.GetComponent(typeof(PlayerControl));
        CheckComponent(playerControl, "PlayerControl");
        CheckComponent(animator,"Animator");
        CheckComponent(weapon,"WeaponControl");
        CheckComponent(mover,"MoveControl");
        init = enabled;
        if (!init) return;
        // Weapon slot 0 is the melee slot; slot 1 exists only when weapons has more than one
        // entry, and rangedAttack 0 turns off the ranged choice in Attack.
        StartCoroutine(weapon.ChangeWeapon(0));
        maskAttack = weapon.GetMaskAttack();
        // set ranged attack grop
        meleeAttack = weapon.GetDistanceAttack(0);
        if (weapon.weapons.Length > 1) rangedAttack = weapon.GetDistanceAttack(1);
        else rangedAttack = 0;
        mask = mover.colliderMask;
        // The position at Init time becomes both the patrol point used after the player dies and
        // the reset point used by FixOutOfMaze.
        respawnPoint = transform.position;
        animator.SetFloat("Style",style);
    }
    public virtual void UpdateViewPosition() {
        // viewPos applies the enemy's rotation and scale to the offset, while collidePos only adds
        // the vertical offset to the pivot.
        viewPos = transform.TransformPoint(positionCollide);
        collidePos = transform.position;
        collidePos.y += positionCollide.y;
    }
    public virtual void SetTarget(Vector3 pos, float height) {
        targetPos = pos;
        targetPos.y = pos.y + height;
        // Measured from viewPos, so UpdateViewPosition must run first or the direction and
        // distance come from a stale eye point.
        targetDir = targetPos - viewPos;
        targetDistance = targetDir.magnitude;
    }
    public virtual void ResetCollideInfo() {
        isTargetVisible = false;
        isCollideForward = false; 
        isCollideLeft = false; 
        isCollideRight = false; 
        isCollideGround = false; 
    }
    /// <summary>
    /// A zero argument still activates and counts the enemy but leaves the component disabled, so
    /// FixedUpdate no longer runs for it.
    /// </summary>
    public virtual void Activate(int yes) {
        if (!inactive) return;
        Init();     // init before activate
        AudioSource src = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
        if (src && !src.isPlaying) SoundControl.PlayEffects(gameObject);
        Light l = (Light)gameObject.GetComponentInChildren(typeof(Light));
        if (l != null) l.enabled = true;
        enabled = (init && yes != 0);
        InitHidden(false);
        if (inactive) activeEnemyCount++;
        inactive = false;
        idleCount = -1;
        animator.SetBool("Active", true);
    }
    public virtual void OnDestroy() {
        // destroyFlag keeps a repeated call from lowering the shared counter twice.
        if (destroyFlag) return;
        destroyFlag = true;
        if (!inactive) activeEnemyCount--;
    }
    public virtual void ActivateEnemy(GameObject enemy) { if (enemy.CompareTag("Enemy")) ((EnemyControl)enemy.GetComponentInParent(typeof(EnemyControl))).Activate(1);}
    internal virtual void FixOutOfMaze() {  // detect out of maze condition and restore position
        Vector3 v = transform.position;
        // Lifting the origin by 0.1 keeps the downward ray from starting inside the floor. If
        // either the upward or the downward ray hits nothing, the enemy is treated as outside the
        // level.
        v.y = v.y + 0.1f;  // shift up
        if (!Physics.Raycast(v, Vector3.up) || !Physics.Raycast(v, -Vector3.up)) {transform.position = respawnPoint;}
    }
    public virtual bool RayCollide(Vector3 pos, Vector3 dir, float rayLength) {
        bool rayFlag = false;
        RaycastHit hit = new RaycastHit ();
        // Besides reporting the hit, any collider tagged Enemy on this ray gets activated through
        // ActivateEnemy.
        rayFlag = Physics.Raycast(pos, dir, out hit, rayLength, mask);
        if (rayFlag) ActivateEnemy(hit.collider.gameObject);
        return rayFlag;
    }
    public virtual bool IsGroundCollide() {
        isCollideGround = RayCollide(transform.position, -Vector3.up, heightCollide);
        return isCollideGround;
    }
    public virtual bool IsFlyCollide() {return RayCollide(transform.position, -Vector3.up, heightFly);}
    public virtual bool IsTargetVisible(LayerMask mask) {
        RaycastHit hit = new RaycastHit();
        isTargetVisible = false;
        // Only the first hit within targetDistance counts, so any other object in the mask that
        // stands in front makes the target invisible.
        if (Physics.Raycast(viewPos, targetDir, out hit, targetDistance, mask)) 
            isTargetVisible = hit.collider.gameObject.CompareTag(targetName);
        return isTargetVisible;
    }
    public virtual void RotateToTarget(bool rotVert) {
        Transform t = transform;
        Vector3 dir = targetDir;
        // Vertical tilt is kept only when the caller asks for it and rotateVertical is set;
        // otherwise the enemy turns on the horizontal plane.
        if (!rotVert || !rotateVertical) dir.y = 0;
        if (dir != Vector3.zero) t.rotation = 
            Quaternion.Slerp(t.rotation, Quaternion.LookRotation(dir), speedRotation * Time.deltaTime);
    }
    /// <summary>
    /// Produces a perpendicular-style detour from the larger axis. Example: d = (3,0,1) has dx 3
    /// &gt; dz 1 and d.z &gt; 0, so it returns (3,0,-3).
    /// </summary>
    public virtual Vector3 GetNewDir(Vector3 d) {
        float dx = Mathf.Abs(d.x);
        float dz = Mathf.Abs(d.z);
        if (dx > dz) {if (d.z > 0) d.z = -dx; else d.z = dx;}
        else {if (d.x > 0) d.x = -dz; else d.x = dz;}
        return d;
    }
    public virtual void Move() {
        Transform t = transform;
        Vector3 pos = t.position;
        Vector3 dir;
        // The facing is derived from the displacement MoveControl actually produced, so the enemy
        // turns toward where it really moved and not toward speed.
        mover.Run(speed,speedMove);
        // set new rotation
        dir = t.position - pos;
        dir.y = 0;
        if (dir != Vector3.zero)  t.rotation =
            Quaternion.Slerp(t.rotation, Quaternion.LookRotation(dir), speedRotation * Time.deltaTime);
    }
    public virtual void MoveToVertical() {
        Transform t = transform;
        bool flyFlag = false;
        RaycastHit hit = new RaycastHit ();
        ResetCollideInfo();
        speed.x = 0;
        speed.z = 0;
        isCollideGround = Physics.Raycast(collidePos, -Vector3.up, out hit, heightCollide, mask);
        // Non-flyers get gravity of 10 units per second squared; flyers only adjust height while
        // verticalDelay, which shrinks each step, is still positive.
        if (canFly == false && flyFlag == false) {
            speed.y -= 10 * Time.deltaTime;
            Move();
        } else if (canFly == true && verticalDelay > 0) {
            verticalDelay -= Time.deltaTime;
            if (flyFlag)  speed.y += 2 * speedMove * Time.deltaTime;
            else if (!IsFlyCollide())  speed.y = -2 * speedMove * Time.deltaTime;
            else speed.y = t.forward.y;
            Move();
        }
    }
    public virtual void MoveToTarget(bool yes) {
        Transform t = transform;
        Vector3 dir;
        Vector3 newDir = targetDir;
        bool moveFlag = false;
        ResetCollideInfo();
        // set move forward
        if (yes) { speed.x = t.forward.x;   speed.z = t.forward.z; }  // move forward
        else { speed.x = 0; speed.z = 0; }  // stop moving
        // For flyers, touching the ground adds lift, losing the lower fly ray pulls them down, and
        // otherwise the forward tilt sets the climb.
        moveFlag = IsGroundCollide();
        if (canFly) {   // modify speed.y for surfaces and flying
            if (moveFlag) speed.y += 2 * speedMove * Time.deltaTime; // fly to surface
            else if (!IsFlyCollide()) speed.y = -2 * speedMove * Time.deltaTime; // go down to surface
            else speed.y = t.forward.y;  // fly to target
        }
        else { // normal
            if (moveFlag) speed.y = 0;
            else speed.y -= 10 * Time.deltaTime;  // gravity
        }
        // process forward collide detect
        if (IsTargetVisible(mask)) {    // we see the target so aim it, maximize kill velocity!
            RotateToTarget(canFly);
            Move();
        }
        else if (!RayCollide(collidePos, t.forward, forwardCollide))  {
            Move(); turnFlag = true;
        }
        else {  // do some side manuevers   
            isCollideForward = true;
            if (turnFlag) { // search new turn path
                // The sign of the cross product's y component tells which side of the forward axis
                // the target lies on, and that picks the turn side.
                dir = Vector3.Cross(newDir, t.forward);
                if (dir.y > 0) moveDir = -1; else moveDir = 1;
                turnFlag = false;
                // check left first
                if (RayCollide(collidePos, -moveDir * t.right, sideCollide)) isCollideLeft = true;
                else if (RayCollide(collidePos, moveDir * t.right, sideCollide)) 
                { moveDir = -moveDir; isCollideRight = true;}   // change direction if right side not clear
            }
            // While blocked, the enemy keeps slerping toward the chosen side. turnFlag stays
            // false, so the side is kept until a clear forward ray sets turnFlag again.
            t.rotation = 
                Quaternion.Slerp(t.rotation, Quaternion.LookRotation(moveDir * t.right), speedRotation * Time.deltaTime);
        }
    }
    public virtual void Attack() {
        GameObject shot = null;
        // Example with meleeAttack 2, rangedAttack 10 and the target at 5: the ranged slot 1 and
        // Style 1 are chosen. The weapon change is requested on every attack step.
        if (targetDistance > meleeAttack && rangedAttack > 0) {  // ranged attack
            animator.SetFloat("Style",1.0f);
            StartCoroutine(weapon.ChangeWeapon(1));
        } else {    // melee attack
            animator.SetFloat("Style",0);
            StartCoroutine(weapon.ChangeWeapon(0));
        }
        if (!rotateVertical) {  // dont rotate shot
            shot = weapon.GetWeapon().shot;
            if (shot != null) shot.transform.rotation = Quaternion.LookRotation(targetPos - shot.transform.position);
            shot = weapon.GetWeapon().magicShot;
            if (shot != null) shot.transform.rotation = Quaternion.LookRotation(targetPos - shot.transform.position);
        }
        weapon.Attack();
    }
    public virtual void StopAttack() {if (weapon != null) weapon.StopAttack();}
    /// <summary>
    /// Damage wakes a dormant enemy or plays the wound animation. Setting rangeMin to 0 when the
    /// target was not visible makes the distance test in FixedUpdate always pass, so the enemy
    /// closes in.
    /// </summary>
    public virtual void AddDamage(WeaponDamage damage) {
        // come to live 
        if (inactive) Activate(1);
        // animation
        else animator.SetBool("Wound", true);
        // if weapon no visible than extend attack range !
        if (!isTargetVisible) rangeMin = 0;
    }
    public virtual void Main() {}
}
