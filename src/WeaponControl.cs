using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WeaponControl : MonoBehaviour
{
	public int maxMagic = 100;	// maxima magica como valor. no puede aumentar
	public int magic;	// magica actual
	/// <summary>
	/// This is recomputed only in SetActiveWeapon, so changes to strength, accuracy or power take
	/// effect at the next weapon activation.
	/// </summary>
	public int powerShot = 1;
	public int strength = 1;
	public int accuracy = 1; // sharpshooting
	public int power = 1; // spellpower	
	public bool animate = false;	// habilitamos animacion interna del arma.
	public int weaponIndex = -1; // normalmente es igual a noneWeapon = -1
    public GameWeapon[] weapons;
	public int armorIndex = -1; // normalmente es igual a noneWeapon = -1
	public GameArmor[] armors;
	internal float timer;
	internal int shotRounds;
	internal int noneWeapon = -1;
	internal bool ready = true;
	internal bool armorReady = true;
	/// <summary>
	/// Static, so all instances share it. It changes only when a weapon is activated, so it keeps
	/// the last name after deactivation.
	/// </summary>
	[NonSerialized] private static string weaponName = "" ;

	// comprobamos si es un arma valida
	internal bool IsWeapon(int weaponTag) {
		// noneWeapon (-1) fails this check, so guarded methods do nothing when no weapon is held.
		return weaponTag >= 0 && weaponTag < weapons.Length;
	}
	
	// comprobamos si el arma seleccionada esta habilitada
	internal bool IsWeaponEnabled(int weaponTag) {
		return IsWeapon(weaponTag) && weapons[weaponTag].enabled;
	}
	
	// comprobamos si el arma seleccionada esta habilitado y con disparos
	internal bool IsWeaponActive(int weaponTag) {
	GameWeapon cw; // current weapon
		if(IsWeaponEnabled(weaponTag)) {
			cw = weapons[weaponTag];
			// Magic is a single pool shared by all weapons, so any magic weapon stays active while
			// magic is above 0, whatever its own shot count.
			return	(cw.shot != null && cw.GetShotCount() > 0) ||
					(cw.magicShot != null && GetMagic() > 0);
		}
		return false;
	}
	
	// comprobamos si el arma tiene representación visual
	internal bool IsVisual(int weaponTag) {
		return IsWeapon(weaponTag) && weapons[weaponTag].weapon != null;
	}
	
	// comprobamos si el arma tiene animación
	internal bool IsAnimation(int weaponTag) {
		// Triggers sent to an inactive weapon object are skipped.
		return IsVisual(weaponTag) && weapons[weaponTag].weapon.activeInHierarchy && weapons[weaponTag].animator != null;
	}
	
	// activamos el evento si el arma tiene animación
	internal void SetAnimTrigger(int weaponTag, string animationName) {
		if(IsAnimation(weaponTag))	weapons[weaponTag].animator.SetTrigger(animationName);
	}
	
	// activamos el evento si el arma tiene animación
	internal void SetAnimBool(int weaponTag, string animationName, bool val) {
		if(IsAnimation(weaponTag))	weapons[weaponTag].animator.SetBool(animationName, val);
	}
	
	// activamos el evento si el arma tiene animación
	internal void SetAnimFloat(int weaponTag, string animationName, float val) {
		if(IsAnimation(weaponTag))	weapons[weaponTag].animator.SetFloat(animationName, val);
	}
	
	// comprobamos el estado de la animacaion
	internal bool CompareAnimationName(int weaponTag, string stateName) {
	Animator anim; // current anim
		if(IsAnimation(weaponTag)) {
			anim = weapons[weaponTag].animator;
			// Only the short name on layer 0 is compared.
			return	Animator.StringToHash(stateName) == anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
		}
		return false;
	}
	
	// obtenemos la magica
	public virtual int GetMagic() {
		return GameUtils.GetInt(magic);
	}
	
	// seteamos la magica
	public virtual void SetMagic(int newMagic) {
		// Every read in this class goes through GetMagic, so write through SetMagic, not the
		// field.
		magic = GameUtils.SetInt(newMagic);
	}
	
	// obtenemos la magia maxima
	public virtual int GetMaxMagic() {
		return GameUtils.GetInt(maxMagic);
	}
	
	// seteamos la magia maxima
	public virtual void SetMaxMagic(int newMagic) {
		maxMagic = GameUtils.SetInt(newMagic);
	}
	
	// obtenemos el arma actual
	public virtual GameWeapon GetWeapon() {
		return IsWeapon(weaponIndex) == true ? weapons[weaponIndex] : null;
	}
	
	// obtenemos el nombre activo
	public virtual string GetWeaponName() {
		return weaponName;
	}
	
	// obtenemos la distacia del ataque
	public virtual float GetDistanceAttack(int i)
	{
		float distance = 0;
		
		if(IsWeapon(i)) 
			distance = weapons[i].range;
		
		return distance;
	} 
	
	// obtenemos la posicion del ataque
	public virtual Vector3 GetPosAttack()
	{
		if(IsWeapon(weaponIndex))
		{
			if(weapons[weaponIndex].shot != null)
				return weapons[weaponIndex].shot.transform.position; 
			
			if(weapons[weaponIndex].magicShot != null)
				return weapons[weaponIndex].magicShot.transform.position; 
		}
			
		return new Vector3(0, 0, 0);
	} 
	
	// obtenemos la mascara del ataque
	public virtual LayerMask GetMaskAttack()
	{
		if(IsWeapon(weaponIndex))
		{
			if(weapons[weaponIndex].shot != null)
				return weapons[weaponIndex].shot.GetComponent<WeaponShot>().mask; 
			
			if(weapons[weaponIndex].magicShot != null)
				return weapons[weaponIndex].magicShot.GetComponent<WeaponShot>().mask; 
		}
			
		// -1 as a LayerMask selects every layer.
		return -1;
	} 

	// seleccionar arma
	internal void SelectWeapon(int weaponTag, bool value) {
		if(IsWeapon(weaponTag)) {
			// comprobamos si el arma tiene visuales
			if(IsVisual(weaponTag)) {
				// hacemos visible el arma
				if(value)	SetActiveWeapon(weaponTag, true);
				
				// inicializamos las animaciones
				SetAnimBool(weaponTag, "Select", value);
			}
				
			// indicamos que el arma no esta en uso
			weapons[weaponTag].isShot = false;
		}
    }
	
	// hacemos activar y desactivar el arma
	public virtual void SetActiveWeapon(int weaponTag, bool active) {
		if(IsWeapon(weaponTag)) {
			if(active)
				weaponName = weapons[weaponTag].name;
			
			// activamos o desactivamos el arma
			if(weapons[weaponTag].weapon != null)
				weapons[weaponTag].weapon.SetActive(active);
			
			// activamos o desactivamos el arma secundario
			if(weapons[weaponTag].subWeapon != null)
				weapons[weaponTag].subWeapon.SetActive(active);
			
			// hacemos visible el armor
			if(!weapons[weaponTag].twoHanded)
				StartCoroutine(ShowArmor(active));
			
			// This uses weaponIndex, not weaponTag, so ChangeWeapon assigns weaponIndex before it
			// activates the new weapon.
			UpdatePowerShot();
		}
    }
    
    // cambiar arma
    public virtual IEnumerator ChangeWeapon(int weaponTag) {
		bool canChangeWeapon;
		// ready works as a lock. A request for the current weapon, or one made while a change is
		// running, is dropped, not queued.
		if(!ready || weaponIndex == weaponTag)	yield break;
		
		// bloqueamos el cambio de arma
		ready = false;
		
		// noneWeapon is always allowed so the character can holster. If the target is not active
		// nothing changes, but ready is still released at the end.
		canChangeWeapon = IsWeaponActive(weaponTag) || weaponTag == noneWeapon;
		if(canChangeWeapon) {
			// ocultamos el arma actual
			SelectWeapon(weaponIndex, false);
			
			// comprobamos si el arma anterior tenia animaciones para realizar las acciones a continuacion
			if(IsAnimation(weaponIndex)) {
			
				// hacemos invisible el armor
				if(!weapons[weaponIndex].twoHanded)
					StartCoroutine(ShowArmor(false));
				
				// esperamos ocultar el arma
				while(!CompareAnimationName(weaponIndex, "Hide"))	yield return null;
			}
			
			// desactivamos el arma anterior
			SetActiveWeapon(weaponIndex, false);
			
			// seleccionamos el nuevo arma
			weaponIndex = weaponTag;
			// weaponIndex is already the new weapon here, so UpdatePowerShot inside
			// SetActiveWeapon picks the stat of the new weapon.
			SelectWeapon(weaponIndex, true);
			
			// comprobamos si el arma nueva tenia animaciones para realizar las acciones a continuacion
			if(IsAnimation(weaponIndex)) {
			
				// hacemos visible el armor
				if(!weapons[weaponIndex].twoHanded)
					StartCoroutine(ShowArmor(true));
					
				// esperamos mostrar el arma
				while(!CompareAnimationName(weaponIndex, "Move"))	yield return null;
			}
		}
		
		// desbloqueamos el cambio de arma
		ready = true;
    }
    
    // obtenemos la cantidad de armas activas
    public virtual int GetActiveWeaponCount()
    {
		int count = 0;
		for(int i = 0; i < weapons.Length; i++)
			if(IsWeaponActive(i)) 
				count++;
		
		return count;
	}
    
    // obtenemos el mejor arma
    public virtual void NextBestWeapon() {
	int newWeaponTag = noneWeapon;
	
		// comprobamos si podemos cambiar de arma.
		if(!ready)	return;
		
		// obtenemos el mejor arma
        for(int i = weapons.Length-1; i >= 0 ; i--) {
			if(IsWeaponActive(i)) {
				newWeaponTag = i;
				break;
			}
		}
		
		// seleccionamos el mejor arma
		StartCoroutine(ChangeWeapon(newWeaponTag));
	}
			
    // cambiar al siguiente arma
    public virtual void NextWeapon() {
	int i;
	int newWeaponTag = noneWeapon;
	
		// comprobamos si podemos cambiar de arma.
		if(!ready)	return;
		
		// tomamos el arma actual
		i = weaponIndex;
		// seleccionamos el siguiente arma
		for(int a = 0; a < weapons.Length; a++) {
			// Starting from -1, the first index tried is 0. Each index is tried once and the
			// current one last: with 4 weapons and current 2, it tries 3, 0, 1, 2.
			i++;
			if(i >= weapons.Length)	i -= weapons.Length;
				
			if(IsWeaponActive(i)) {
				newWeaponTag = i;
				break;
			}
		}
		
		// seleccionamos el siguiente arma
		StartCoroutine(ChangeWeapon(newWeaponTag));
	}
			
	// agregamos un arma
	internal bool AddWeapon(int weaponTag) {
        if(IsWeapon(weaponTag)) {
			weapons[weaponTag].enabled = true;
			// The weapon is enabled with zero shots, so a shot weapon stays inactive until ammo is
			// added.
			weapons[weaponTag].SetShotCount(0);
			return true;
		}
		return false;
    }
    
    // seteamos los tiros a 0
    internal void ResetWeaponAmmo(int weaponTag) {
        if(IsWeapon(weaponTag)) {
			weapons[weaponTag].SetShotCount(0);
		}
    }
    
    // activamos o desactivamos un arma
    internal void EnableWeapon(int weaponTag, bool yes) {
        if(IsWeapon(weaponTag)) {
			weapons[weaponTag].enabled = yes;
			// Enabling also unlocks, but disabling leaves the weapon unlocked.
			if (yes)
				UnlockWeapon(weaponTag);
		}
    }
    
    // desbloqueamos un arma
    internal void UnlockWeapon(int weaponTag) {
        if(IsWeapon(weaponTag)) {
			weapons[weaponTag].unlocked = true;
		}
    }
    
	// eleminamos un arma
	internal void RemoveWeapon(int weaponTag) {
        if(IsWeapon(weaponTag)) {
			// The unlocked flag is kept, so GetUnlockedCount still counts removed weapons.
			weapons[weaponTag].enabled = false;
			weapons[weaponTag].SetShotCount(0);
		}
    }
     
	// agrega magica a la barra
	public virtual bool AddMagic(int value) {
		// Returns false when nothing would change. With max 100 and magic 95, adding 10 clamps to
		// 100 and returns true, and adding 10 again returns false.
		if((GetMagic() == GetMaxMagic() && value >= 0)	||
		   (GetMagic() ==      		 0 && value <= 0))	return false;
		
		SetMagic(Mathf.Clamp(GetMagic()+value, 0, GetMaxMagic()));
		return true;
	}
	
	// agrega tiros
	public virtual bool AddWeaponAmmo(int weaponTag, int value) {
	GameWeapon cw; // current weapon
	bool isMagic; // usando magia
		
		if(!IsWeapon(weaponTag)) return false;
		
		cw = weapons[weaponTag];
		// A weapon counts as magic only without a shot prefab. One with both gets ammo into its
		// shot count.
		isMagic = cw.shot == null && cw.magicShot != null;
		if(( isMagic && GetMagic() == GetMaxMagic()) || 
		   (!isMagic && cw.GetShotCount() == cw.GetShotMax()))	return false;
		
		if(isMagic)
			AddMagic(value);
		else
			cw.SetShotCount(Mathf.Clamp(cw.GetShotCount()+value, 0, cw.GetShotMax()));
		
		return true;
	}
	
	// comprobamos si estamos usando el arma para atacar
	public virtual bool IsWeaponAttack() {
		return IsWeapon(weaponIndex) && weapons[weaponIndex].isShot;
	}
	
	// atacamos con el arma
	public virtual void Attack() {
	GameWeapon cw; // current weapon
		
		// comprobamos si podemos atacar
		if(!ready)	return;
		
		// comprobamos si el arma esta activo
		if(IsWeaponActive(weaponIndex)) {
			cw = weapons[weaponIndex];
			// seleccionamos el arma para atacar
			if(!cw.isShot) {
				// The first shot waits shotStartTime in FixedUpdate.
				timer = cw.shotStartTime;
				cw.isShot = true;
				cw.isStartShot = true;
				cw.isEndShot = false;
				
				SetAnimTrigger(weaponIndex, "Attack");
				ArmorSetBlock();
			}
		}
	}
	
	// para evento
	public virtual void TriggerAttack(int v) {
		// The argument is ignored. This signature lets an animation event start an attack.
		Attack();
	}
	
	// atacamos con el arma
	public virtual void StopAttack() {
		if(IsWeaponActive(weaponIndex))
			weapons[weaponIndex].isEndShot = true;
	}
	
	// comienza a moverse
	public virtual void Move(float speed) {
		SetAnimFloat(weaponIndex, "SpeedMove", speed);
		ArmorMove(speed);
	}
	
	// cantidad de armas desbloqueadas
	public virtual int GetUnlockedCount() {
	int i;
	int c = 0;
		i = 0;
		while(i < weapons.Length) {
			if(weapons[i].unlocked)	c++;
			i++;
		}
		return c;
	}
	
	// cargamos los datos desde el fichero
	public virtual void Load() {
    // Keys come from gameObject.name, so objects with the same name share saved data. For "Hero",
    // weapon 0 is stored under "Hero.weapon0.shotCount".
    string nameId = gameObject.name+".weapon";
    string nameIdArmor = gameObject.name+".armor";
	int i;
	
		// Init resets everything first. The defaults passed to GameFiles are the reset values, so
		// missing keys leave the reset state.
		Init();

		SetMagic(GameFiles.GetInt(nameId+".magic", GetMagic()));
		SetMaxMagic(GameFiles.GetInt(nameId+".maxMagic", GetMaxMagic()));
		
		for(i = 0; i < weapons.Length; i++){
			weapons[i].SetShotCount(GameFiles.GetInt(nameId+i+".shotCount", weapons[i].GetShotCount()));
			weapons[i].enabled = GameFiles.GetBool(nameId+i+".enabled", weapons[i].enabled);
			weapons[i].unlocked = GameFiles.GetBool(nameId+i+".unlocked", weapons[i].unlocked);
		}
		
		for(i = 0; i < armors.Length; i++)
			armors[i].enabled = GameFiles.GetBool(nameIdArmor+i+".enabled", armors[i].enabled);
		
		// The index is assigned directly, without ChangeArmor, so no armor is shown here.
		armorIndex = GameFiles.GetInt(nameIdArmor+".armorIndex", armorIndex);
		
		// After Init weaponIndex is -1, so a saved -1 starts no change.
		StartCoroutine(ChangeWeapon(GameFiles.GetInt(nameId+".weaponIndex", weaponIndex)));
	}
	
	// guardamos los datos a un fichero
	public virtual void Save() {
    string nameId = gameObject.name+".weapon";
    string nameIdArmor = gameObject.name+".armor";
	int i;
	
		GameFiles.SetInt(nameId+".magic", GetMagic());
		GameFiles.SetInt(nameId+".maxMagic", GetMaxMagic());
		
		for(i = 0; i < weapons.Length; i++){
			GameFiles.SetInt(nameId+i+".shotCount", weapons[i].GetShotCount());
			GameFiles.SetBool(nameId+i+".enabled", weapons[i].enabled);
			GameFiles.SetBool(nameId+i+".unlocked", weapons[i].unlocked);
		}

		GameFiles.SetInt(nameId+".weaponIndex", weaponIndex);

		for(i = 0; i < armors.Length; i++){
			GameFiles.SetBool(nameIdArmor+i+".enabled", armors[i].enabled);
		}

		GameFiles.SetInt(nameIdArmor+".armorIndex", armorIndex);
	}

	// seteamos los valores para el juego
	public virtual void InitValues() {
	int i;
	
		for(i = 0; i < weapons.Length; i++)
			weapons[i].SetShotMax(weapons[i].shotMax);
	}
	
	// inicializamos
	public virtual void Init() {
	int i;
	
		weaponIndex = noneWeapon;
		// This overrides any maxMagic set in the inspector.
		SetMaxMagic(100);
		SetMagic(100);
		ready = true;

		for(i = 0; i < armors.Length; i++){
			// Every armor needs an armorObject carrying an Animator, since the armor methods call
			// it without a null check.
			armors[i].animator = armors[i].armorObject.GetComponent<Animator>();
			armors[i].enabled = false;
		}
		
		// armorIndex is set to 0 so that ChangeArmor(-1) gets past its equality check.
		// ShowArmor(false) runs to its first yield on armor 0 before armorIndex becomes -1, so
		// armor 0 is the one hidden.
		armorIndex = 0;
		ChangeArmor(noneWeapon);
		
		for(i = 0; i < weapons.Length; i++)
		{
			if(weapons[i].weapon != null)
			{
				// Without animate no animator is kept, so every animation helper does nothing and
				// weapon changes do not wait.
				if(animate)
					weapons[i].animator = weapons[i].weapon.GetComponent<Animator>();
				else
					weapons[i].animator = null;
					
				SetActiveWeapon(i, false);
			}
			weapons[i].enabled = false;
			weapons[i].unlocked = false;
			weapons[i].SetShotCount(0);
			weapons[i].isStartShot = false;
			weapons[i].isEndShot = false;
			weapons[i].isShot = false;
			SelectWeapon(i, false);
		}
	}

	// comprobamos que el armor es valido
	public virtual bool IsArmor(int index) {
		return index >= 0 && index < armors.Length;
	}
	
	// comprobamos si el armor esta habilitado
	public virtual bool IsArmorEnabled() {
		// Armor is shown only alongside a valid one-handed current weapon.
		return IsArmor(armorIndex) && IsWeapon(weaponIndex) && !weapons[weaponIndex].twoHanded;
	}

	// mostramos un armor
	public virtual IEnumerator ShowArmor(bool yes) {
	Animator anim = null;
	GameArmor armor = null;

		// A second show or hide while one is running is dropped, not queued.
		if(!armorReady || !IsArmor(armorIndex))	yield break;
		
		// bloqueamos el cambio de armadura
		armorReady = false;
		
		armor = armors[armorIndex];
		anim = armor.animator;
		if(yes)
		{
			armor.armorObject.SetActive(true);

			if(armor.subArmor != null)
				armor.subArmor.SetActive(true);

			anim.SetBool("Select", true);
			
			while(Animator.StringToHash("Move") != anim.GetCurrentAnimatorStateInfo(0).shortNameHash)	yield return null;
		}
		else{

			if(armor.armorObject.activeInHierarchy){
				anim.SetBool("Select", false);
				while((Animator.StringToHash("Hide") == 0).Equals(anim.GetCurrentAnimatorStateInfo(0).shortNameHash))	yield return null;
			}
			
			armor.armorObject.SetActive(false);
			
			if(armor.subArmor != null)
				armor.subArmor.SetActive(false);
		}

		armorReady = true;
	}
	
    // cambiar el armor
    public virtual void ChangeArmor(int index) {
		if(!armorReady || armorIndex == index)	return;
		
		StartCoroutine(ShowArmor(false));
		
		armorIndex = index;
		
		if(IsArmorEnabled())
			StartCoroutine(ShowArmor(true));
    }
    
	// activamos el bloqueo del armor
	public virtual void ArmorSetBlock() {
		if(IsArmor(armorIndex))
			if(armors[armorIndex].armorObject.activeInHierarchy)
				armors[armorIndex].animator.SetTrigger("Block");
	}
	
	// movimiento del armor
	public virtual void ArmorMove(float speed) {
		if(IsArmor(armorIndex))
			if(armors[armorIndex].armorObject.activeInHierarchy)
				armors[armorIndex].animator.SetFloat("SpeedMove", speed);
	}
	
	// actualizamos el poder de los tiros
	public virtual void UpdatePowerShot() {
    GameWeapon cw = GetWeapon(); // current weapon
		// The first matching kind wins, checked as magical, ranged, then melee or throwing. A
		// weapon both magical and ranged uses power.
		if(cw == null)	powerShot = 1;
		else
		if(cw.magical)	powerShot = power;
		else
		if(cw.ranged)	powerShot = accuracy;
		else
		if(cw.melee || cw.throwing)	powerShot = strength;
		else	powerShot = 1;
	}
	
	// actualizamos la datos del ataque
	public virtual void UpdateShotCount(GameWeapon cw) {
		// Melee weapons lose powerShot per use, others lose 1. With strength 3 and 10 shots, a
		// melee hit leaves 7.
		if(cw.melee)
			cw.SetShotCount(Mathf.Clamp(cw.GetShotCount()-powerShot, 0, cw.GetShotMax())); 
		else
			cw.SetShotCount(Mathf.Clamp(cw.GetShotCount()-1, 0, cw.GetShotMax())); 
	}
	
	// reducimos la cantidad de tiros actual
	public virtual void ReduceShotCount() {
	GameWeapon cw; // current weapon
		if(IsWeapon(weaponIndex)) {
			cw = weapons[weaponIndex];
			
			// comprobamos si es un arma melee
			if(cw.melee) {
				// comprobamos si la cantidad de disparos del arma actual llego a 0, sino comprobamos su tipo
				// si no podemos seguir atacando con esta, desactivamos seleccionamos la mejor arma actual
				UpdateShotCount(cw);
				
				// comprobamos que el arma actual puede seguir atacando
				if(IsWeaponActive(weaponIndex) == false) {
					SetActiveWeapon(weaponIndex, false);	// desactivamos la visualizacion del arma si es que tenia
					cw.enabled = false;						// desactivamos el arma actual
					NextBestWeapon();						// seleccionamos el mejor arma de forma predeterminada
				}
			}
		}
	}
	
	public virtual void Awake() {
		InitValues();
	}
	
	public virtual void FixedUpdate() {
	GameObject p; // prefab
	GameWeapon cw; // current weapon
	GameObject go; // game object
	WeaponShot ws; // weapon shot
	
		// comprobamos si el arma esta activa, sino esperamos una frame
		if(timer > 0) {
			timer -= Time.deltaTime;
			if(timer < 0) timer = 0;
			return;
		}

		// comprobamos si el arma actual puede disparar
		if(!IsWeapon(weaponIndex) || !weapons[weaponIndex].isShot)	return;
		cw = weapons[weaponIndex];
		// isEndShot is checked only when the step is not the first of an attack, so the first shot
		// of an attack always fires.
		if(cw.isStartShot) {
			cw.isStartShot = false;
			shotRounds = cw.shotRounds;
		}else
		if(cw.isEndShot) {
			cw.isEndShot = false;
			cw.isShot = false;
			SetAnimBool(weaponIndex, "Attack", false);
			return;
		}
		
		// comprobamos si es magico, sino prepramos el disparo
		if(cw.magicShot != null && cw.magical && GetMagic() > 0) {
			p = cw.magicShot;
			go = Instantiate(p, p.transform.position, p.transform.rotation);
			ws = go.GetComponent<WeaponShot>();
			ws.weaponDamage.SetValues(cw.damage);
			ws.weaponDamage.SetPower(powerShot);
			ws.speed = cw.speed;
			ws.range = cw.range;
			go.SetActive(true);
			
			AddMagic(-cw.shotMagic);
			if(!cw.melee)
				UpdateShotCount(cw); 
		}else
		if(cw.shot != null && cw.GetShotCount() > 0) {
			p = cw.shot;
			go = Instantiate(p, p.transform.position, p.transform.rotation);
			ws = go.GetComponent<WeaponShot>();
			ws.weapon = this;
			ws.weaponDamage.SetValues(cw.damage);
			ws.weaponDamage.magical = 0;
			ws.weaponDamage.SetPower(powerShot);
			ws.speed = cw.speed;
			ws.range = cw.range;
			go.SetActive(true);
			
			if(!cw.melee)
				UpdateShotCount(cw); 
		}
		
		// reducimos la cantidad de disparos
		if(shotRounds > 0) {
			shotRounds--;
			if(shotRounds > 0 )	timer = cw.shotTime; else
			{	
				cw.isEndShot = true;
				timer = cw.shotEndTime;
			}
		}
		
		// comprobamos si el arma actual puede seguir siendo usado
		if(IsWeaponActive(weaponIndex) == false) {
			weapons[weaponIndex].enabled = false;	// desactivamos el arma actual
			SetActiveWeapon(weaponIndex, false);	// desactivamos la visualizacion del arma si es que tenia
			NextBestWeapon();						// seleccionamos el mejor arma de forma predeterminada
		}
	}
}
