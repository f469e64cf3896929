using UnityEngine;
using System.Collections;

/// <summary>
/// The predator. Reads the keyboard and mouse, moves relative to the player camera, and keeps
/// health and stamina. Its body collider is tagged "PlayerBody" and its larger trigger "Player".
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static PlayerController instance;

	[Header ("State")]
	public bool isAlive = true;
	public bool isPaused = true;
	public bool isAttacking;
	public bool isSearching;
	public bool isEating;
	public bool canEat = true;
	public bool isRoaring;
	public bool isSprinting;
	public bool roarKill;
	public float health = 100f;
	public float stamina = 100f;

	[Header ("Body")]
	public Transform _mouth;
	public Animation playerAnimator;
	public GameObject playerGraphics;
	Damager mouthDamager;
	Vector3 startPosition;

	[Header ("Controls")]
	public KeyCode sprintKey = KeyCode.LeftShift;
	public KeyCode attackKey = KeyCode.Mouse0;
	public KeyCode eatKey = KeyCode.E;
	public KeyCode roarKey = KeyCode.R;
	public float mouseTurnSpeed = 3f;

	[Header ("Skill Stats")]
	public float healthDecay = 0.5f;
	public float staminaDecay = 20f;
	public float staminaRecharge = 10f;
	public float moveSpeed = 4f;
	public float sprintSpeed = 8f;
	public float eatSpeed = 1f;
	public float roarDamage;
	public bool predatorSense;
	float[] baseStats;

	[Header ("Timing")]
	public float attackDuration = 0.5f;
	public float searchDuration = 1f;
	public float eatDuration = 3f;
	public float roarDuration = 2f;

	[Header ("Effects")]
	public bool doAttackShake = true;
	public float attackShake = 0.05f;
	public float lowHealthWarning = 25f;
	public float caveKnockback = 3f;
	public AudioClip roarSound;
	public AudioClip hurtSound;
	public AudioClip staminaSound;
	bool isWarning;

	void Awake()
	{
		instance = this;
		mouthDamager = _mouth.GetComponent<Damager>();
		startPosition = transform.position;
		baseStats = new float[] { healthDecay, staminaDecay, staminaRecharge, moveSpeed, sprintSpeed, eatSpeed, roarDamage };
	}

	void Start()
	{
		mouthDamager.Toggle(false);
	}

	void Update()
	{
		if (!isAlive || isPaused)
			return;

		Move();
		Decay();

		if (Input.GetKeyDown(attackKey) && !isAttacking && !isEating)
			StartCoroutine(Attack());
		if (Input.GetKeyDown(eatKey) && !isSearching && !isEating)
			StartCoroutine(Search());
		if (Input.GetKeyDown(roarKey) && !isRoaring)
			StartCoroutine(Roar());
		if (Input.GetMouseButtonDown(0))
			TapBody();

		SyncHud();
	}

	/// <summary>
	/// Horizontal and Vertical move along the camera's flat axes; Mouse X turns the camera.
	/// </summary>
	void Move()
	{
		GameSystem.instance.PlayerCam.Rotation += Input.GetAxis("Mouse X") * mouseTurnSpeed;

		Vector3 camForward = GameSystem.instance.PlayerCam.transform.forward;
		camForward.y = 0;
		camForward = camForward.normalized;
		Vector3 camRight = new Vector3(camForward.z, 0, -camForward.x);
		Vector3 direction = camForward * Input.GetAxis("Vertical") + camRight * Input.GetAxis("Horizontal");

		isSprinting = false;
		if (direction.sqrMagnitude < 0.01f || isEating)
			return;

		isSprinting = Input.GetKey(sprintKey) && stamina > 0;
		float speed = isSprinting ? sprintSpeed : moveSpeed;
		transform.position += direction.normalized * speed * Time.deltaTime;
		transform.rotation = Quaternion.LookRotation(direction);

		GameSystem.instance.tutorialSystem.checkTutorial(TutorialController.TutorialType._movement);
		if (isSprinting)
			GameSystem.instance.tutorialSystem.checkTutorial(TutorialController.TutorialType._sprint);
	}

	/// <summary>
	/// Health falls by healthDecay a second; stamina falls while sprinting and recharges otherwise.
	/// </summary>
	void Decay()
	{
		if (isSprinting)
			stamina = Mathf.Max(0, stamina - staminaDecay * Time.deltaTime);
		else
			stamina = Mathf.Min(100, stamina + staminaRecharge * Time.deltaTime);

		health -= healthDecay * Time.deltaTime;
		if (health <= 0)
		{
			die();
			return;
		}

		// The warning flash is switched only when crossing the line, so a damage flash is not cut.
		if (isWarning != health < lowHealthWarning)
		{
			isWarning = health < lowHealthWarning;
			PlayerFlasher.instance.WarningFlash(isWarning);
		}
	}

	void SyncHud()
	{
		GameUiController.instance.healthBar.value = health / 100f;
		GameUiController.instance.hungerBar.value = stamina / 100f;
		GameUiController.instance.healthTimer.text = Mathf.FloorToInt(health / healthDecay) + "s";
	}

	IEnumerator Attack()
	{
		isAttacking = true;
		mouthDamager.Toggle(true);
		playerAnimator.Play("attack");
		GameSystem.instance.tutorialSystem.checkTutorial(TutorialController.TutorialType._attack);

		yield return new WaitForSeconds(attackDuration);

		mouthDamager.Toggle(false);
		isAttacking = false;
	}

	/// <summary>
	/// Opens the mouth for searchDuration; the Damager finds an eatable body in reach and calls Eat.
	/// </summary>
	IEnumerator Search()
	{
		isSearching = true;
		mouthDamager.Toggle(true);

		yield return new WaitForSeconds(searchDuration);

		if (!isAttacking)
			mouthDamager.Toggle(false);
		isSearching = false;
	}

	IEnumerator Roar()
	{
		isRoaring = true;
		playerAnimator.Play("roar");
		GameSystem.instance.PlaySystemSound(roarSound);
		GameSystem.instance.tutorialSystem.checkTutorial(TutorialController.TutorialType._roar);
		TakeScreenshot.instance.GameplayScreenshot(0.3f);

		yield return new WaitForSeconds(roarDuration);

		isRoaring = false;
	}

	public void Eat(Transform body)
	{
		StartCoroutine(Eating(body.GetComponent<People>()));
	}

	/// <summary>
	/// Eating takes eatDuration divided by the eat speed skill, then the body's nutrition heals.
	/// </summary>
	IEnumerator Eating(People prey)
	{
		isEating = true;
		canEat = false;
		playerAnimator.Play("eat");

		yield return new WaitForSeconds(eatDuration / eatSpeed);

		prey.gotEaten();
		health = Mathf.Min(100, health + prey.nutritionPoints);
		isEating = false;
		canEat = true;
		GameSystem.instance.tutorialSystem.checkTutorial(TutorialController.TutorialType._eat);
	}

	/// <summary>
	/// A tap on a dead body (its tap trigger on layer 10) gives it a nudge.
	/// </summary>
	void TapBody()
	{
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, 1 << 10))
		{
			People body = hit.collider.GetComponentInParent<People>();
			if (body)
				body.GotTapped();
		}
	}

	public void getHurt(float damage)
	{
		if (!isAlive)
			return;

		health -= damage;
		PlayerFlasher.instance.DamageFlash();
		if (health <= 0)
			die();
	}

	public void bulletHit()
	{
		GameSystem.instance.PlaySystemSound(hurtSound, false);
		GameSystem.instance.PlayerCam.Shake(0.02f);
	}

	public void ReplenishStamina()
	{
		stamina = 100f;
		GameSystem.instance.PlaySystemSound(staminaSound, false);
	}

	/// <summary>
	/// Moves the player caveKnockback units along its facing, backwards unless intoCave.
	/// </summary>
	public void WalkOutOfCave(bool intoCave)
	{
		transform.position += transform.forward * (intoCave ? caveKnockback : -caveKnockback);
	}

	public void die()
	{
		if (!isAlive)
			return;

		isAlive = false;
		health = 0;
		StopAllCoroutines();
		mouthDamager.Toggle(false);
		isAttacking = isSearching = isEating = isRoaring = false;
		playerAnimator.Play("death");
		PlayerFlasher.instance.StopFlashing();
		isWarning = false;

		GameSystem.instance.EndRound();
	}

	public void Revive()
	{
		isAlive = true;
		health = 100f;
		stamina = 100f;
		canEat = true;
		playerAnimator.Play("idle");
	}

	public void ResetPlayer()
	{
		transform.position = startPosition;
		Revive();
	}

	#region Skills

	public void ResetSkills()
	{
		healthDecay = baseStats[0];
		staminaDecay = baseStats[1];
		staminaRecharge = baseStats[2];
		moveSpeed = baseStats[3];
		sprintSpeed = baseStats[4];
		eatSpeed = baseStats[5];
		roarDamage = baseStats[6];
		predatorSense = false;
		roarKill = false;
	}

	/// <summary>
	/// Adds levels of a skill: the int values are percent changes of the base rate, the float
	/// values are added as they are. Any roar damage lets the roar kill.
	/// </summary>
	public void ApplySkill(UpgradeItem skill, int levels)
	{
		if (levels <= 0)
			return;

		float points = levels * skill.skillPointMultiplier;
		healthDecay += baseStats[0] * skill.healthDecay * points / 100f;
		staminaDecay += baseStats[1] * skill.staminaDecay * points / 100f;
		staminaRecharge += baseStats[2] * skill.staminaRecharge * points / 100f;
		moveSpeed += skill.moveSpeed * points;
		sprintSpeed += skill.sprintSpeed * points;
		eatSpeed += skill.eatSpeed * points;
		roarDamage += skill.roarDamage * points;
		predatorSense |= skill.predatorSense;
		roarKill = roarDamage > 0;
	}

	#endregion
}
