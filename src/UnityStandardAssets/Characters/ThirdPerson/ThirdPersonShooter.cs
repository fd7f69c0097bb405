/*
 * Drives a third-person character's weapons, aiming and grenade throws. Start hides every weapon
 * and crosshair, then lets the physics loop run one second later through StartGame. WeaponSelect,
 * which nothing in this class calls, sets the model, crosshair, camera, spawn point, sound and
 * fire timing for weapons 1 to 8, or no weapon for 0. Each FixedUpdate sphere-casts from an aim
 * point, moves an aim marker to the hit, and on the Shoot button spawns projectiles through
 * delayed coroutines. Other coroutines reset the shot gate, play reload cues and, after 0.3 s,
 * apply damage to whatever the sphere cast hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonShooter : MonoBehaviour
	{
		private   GameObject  player;										// Reference to the player.
		private Animator anim;												// Reference to the Animator component.
		float forward;

		/// <summary>
		/// Zeroed in Start; this class writes it nowhere else.
		/// </summary>
		public float idleTime;
		/// <summary>
		/// Cooldown in seconds between shots. ResetShot clears shooting this long after a shot, and
		/// WeaponSelect sets it per weapon, from 0.06 for weapon 4 up to 2 for weapon 8.
		/// </summary>
		float weaponShotTime;
		/// <summary>
		/// Length of the aiming sphere cast in FixedUpdate.
		/// </summary>
		public float aimDistance;
		public float bulletStrength;
		public float maximumDamage = 120f;
		public float minimumDamage = 45f;
		/// <summary>
		/// Radius of the aiming sphere cast, so a larger value lets near misses still count as
		/// hits.
		/// </summary>
		public float aimAccurancy = 2f;

		/// <summary>
		/// Gate set when a shot starts and cleared only by ResetShot, so holding Shoot fires once
		/// per weaponShotTime.
		/// </summary>
		public bool shooting;
		/// <summary>
		/// Gate for grenades, held true for the 2.6 s that ThrowGrenade runs: 1.6 s before release
		/// plus 1 s after.
		/// </summary>
		public bool grenadeThrow;
		/// <summary>
		/// False for the first second after Start; FixedUpdate does nothing until StartGame sets
		/// it.
		/// </summary>
		public bool gameStarted;
		/// <summary>
		/// Stays false until the first WeaponSelect call, so Shoot input is ignored before a weapon
		/// is chosen.
		/// </summary>
		public bool shootActive;

		/// <summary>
		/// 0 means no weapon, and 1 to 8 pick the weapon branches throughout the class.
		/// CreateBullet and Reload read it only when their wait ends, so a switch during the wait
		/// changes which branch runs.
		/// </summary>
		public int weaponSelected;

		public GameObject aimCamera;
		public GameObject standardCamera;
		public GameObject carCamera;

		public GameObject characterControlPanel;

		private GameObject bulletClone;
		public GameObject bulletPrefab;
		private GameObject bulletExpClone;
		public GameObject bulletExpPrefab;
		private GameObject bloodClone;
		public GameObject bloodPrefab;

		private GameObject grenadeClone;
		public GameObject grenadePrefab;
		private GameObject rocketClone;
		public GameObject rocketPrefab;
		/// <summary>
		/// Rocket model shown on the launcher. CreateBullet hides it when weapon 8 fires, and
		/// Reload shows it 0.6 s later, well before the 2 s cooldown ends.
		/// </summary>
		public GameObject rocketDummy;

		private GameObject bulletSoundClone;
		public GameObject weapon1SoundPrefab;
		public GameObject weapon2SoundPrefab;
		public GameObject weapon3SoundPrefab;
		public GameObject weapon4SoundPrefab;
		public GameObject weapon5SoundPrefab;
		public GameObject weapon6SoundPrefab;
		public GameObject weapon7SoundPrefab;
		public GameObject weapon8SoundPrefab;

		/// <summary>
		/// Reload plays this for both weapon 2 and weapon 7.
		/// </summary>
		public GameObject weapon2ReloadSoundPrefab;
		private GameObject bulletReloadSoundClone;
		public Transform grenadeSpawn;
		public GameObject weapon1BulletSpawn;
		public GameObject weapon2BulletSpawn;
		public GameObject weapon3BulletSpawn;
		public GameObject weapon4BulletSpawn;
		public GameObject weapon5BulletSpawn;
		public GameObject weapon6BulletSpawn;
		public GameObject weapon7BulletSpawn;
		public GameObject weapon8BulletSpawn;
		/// <summary>
		/// Each of the six weapon-3 spawns turns toward its matching shotgunPoint every step, which
		/// gives each pellet its own direction.
		/// </summary>
		public Transform weapon3BulletSpawn1;
		public Transform weapon3BulletSpawn2;
		public Transform weapon3BulletSpawn3;
		public Transform weapon3BulletSpawn4;
		public Transform weapon3BulletSpawn5;
		public Transform weapon3BulletSpawn6;
		/// <summary>
		/// Spawn used by every single-barrel weapon and as the position for shot sounds; it is
		/// turned toward aimMarker each armed step.
		/// </summary>
		private Transform currentBulletSpawn;
		private GameObject currentbulletSoundPrefab;

		private GameObject vehicleHitEffectClone;
		public GameObject vehicleHitEffectPrefab;
		public GameObject weaponHeader;
		public GameObject weapon1;
		public GameObject weapon2;
		public GameObject weapon3;
		public GameObject weapon4;
		public GameObject weapon5;
		public GameObject weapon6;
		public GameObject weapon7;
		public GameObject weapon8;
		public GameObject grenade;
		public GameObject crosshair1;
		public GameObject crosshair2;
		public GameObject crosshair3;
		public GameObject crosshair4;
		public GameObject crosshair5;
		public GameObject crosshair6;
		public GameObject crosshair7;
		public GameObject crosshair8;
		public ThirdPersonCharacter thirdPerson;
		/// <summary>
		/// Result of the latest aiming sphere cast. Effects and VehicleEffects get a copy when
		/// Shoot fires, so later casts do not change what they act on.
		/// </summary>
		RaycastHit aimHit;
		/// <summary>
		/// Moved only when the sphere cast hits, so on a miss the single-barrel spawns keep aiming
		/// at its last position.
		/// </summary>
		public GameObject aimMarker;
		/// <summary>
		/// Both flags are set only when the cast hits; a step where it misses leaves them as they
		/// were.
		/// </summary>
		bool raycastHit;
		bool raycastHitVehicle;
		public Transform shotgunPoint1;
		public Transform shotgunPoint2;
		public Transform shotgunPoint3;
		public Transform shotgunPoint4;
		public Transform shotgunPoint5;
		public Transform shotgunPoint6;

		/// <summary>
		/// Reassigned from rayCastpoint1 on every armed physics step.
		/// </summary>
		public Transform currentRayCastPoint;
		public Transform rayCastpoint1;
		public Transform currentAimReset;
		public Transform aimMarkerReset1;
		public Transform aimPoint;
	
		public LayerMask aimLayer;
		public Image aimBase;
		public Image aimStick;
		public GameObject shootBtn;

		/// <summary>
		/// Receives the player's position every physics step once gameStarted is true.
		/// </summary>
		public DoneLastPlayerSighting lastPlayerSighting;
		/// <summary>
		/// Caches components, hides every weapon and crosshair, sets WeaponType to 0 and schedules
		/// StartGame one second later. Shooting stays blocked until WeaponSelect sets shootActive.
		/// </summary>
		private void Start()
		{		
			// Set up references.
			anim = GetComponent<Animator>();
			thirdPerson = GetComponent<ThirdPersonCharacter>();

			idleTime = 0;
			weaponSelected = 0;
			weaponShotTime = 0.4f;

			// Gives the spawn a value before any weapon is chosen; WeaponSelect replaces it.
			currentBulletSpawn = weapon1BulletSpawn.transform;
			shootActive = false;
			weapon1.SetActive(false);
			weapon2.SetActive(false);
			weapon3.SetActive(false);
			weapon4.SetActive(false);
			weapon5.SetActive(false);
			weapon6.SetActive(false);
			weapon7.SetActive(false);
			weapon8.SetActive(false);
			crosshair1.SetActive(false);
			crosshair2.SetActive(false);
			crosshair3.SetActive(false);
			crosshair4.SetActive(false);
			crosshair5.SetActive(false);
			crosshair6.SetActive(false);
			crosshair7.SetActive(false);
			crosshair8.SetActive(false);
			shooting = false;
			gameStarted = false;
			grenadeThrow = false;
			anim.SetInteger ("WeaponType", 0);
			Invoke("StartGame", 1f);
		}

		/// <summary>
		/// Runs aiming and firing at the physics rate. The order matters: the cast moves aimMarker
		/// before the spawns turn toward it, and the flags and hit it records in the same step are
		/// what the damage coroutines use.
		/// </summary>
		private void FixedUpdate()
		{
			if (gameStarted) {
				lastPlayerSighting.position = transform.position;

				// Use the correct ray cast.
				if (weaponSelected > 0) {
					currentRayCastPoint = rayCastpoint1;
					currentAimReset = aimMarkerReset1;

					Vector3 fwd = currentRayCastPoint.TransformDirection (Vector3.forward);
					if (Physics.SphereCast (currentRayCastPoint.position, aimAccurancy, fwd, out aimHit, aimDistance, aimLayer)) { 
						Debug.DrawLine (currentRayCastPoint.position, aimHit.point);
						aimMarker.transform.position = aimHit.point;

						// The tag decides the outcome. CharacterHitPoint arms body damage, Vehicle
						// arms vehicle damage, and anything else arms neither; only crosshair1 is
						// recolored.
						if (aimHit.transform.tag == "CharacterHitPoint") {
							raycastHit = true;
							raycastHitVehicle = false;
							crosshair1.GetComponent<Image> ().color = Color.green;
						} else if (aimHit.transform.tag == "Vehicle") {
							raycastHit = false;
							raycastHitVehicle = true;
							crosshair1.GetComponent<Image> ().color = Color.green;
						} else {
							raycastHit = false;
							raycastHitVehicle = false;
							crosshair1.GetComponent<Image> ().color = Color.white;
						}
					}
					currentBulletSpawn.LookAt (aimMarker.transform);
					weapon3BulletSpawn1.LookAt (shotgunPoint1);
					weapon3BulletSpawn2.LookAt (shotgunPoint2);
					weapon3BulletSpawn3.LookAt (shotgunPoint3);
					weapon3BulletSpawn4.LookAt (shotgunPoint4);
					weapon3BulletSpawn5.LookAt (shotgunPoint5);
					weapon3BulletSpawn6.LookAt (shotgunPoint6);
				
					// GetButton stays true while the button is held, so held fire repeats each
					// time ResetShot reopens the gate.
					if(CnControls.CnInputManager.GetButton("Shoot") && !shooting && shootActive){
						shooting = true;
						anim.SetBool ("Shoot", true);

						if (weaponSelected == 1) {
							StartCoroutine (CreateBullet (currentBulletSpawn, 0));
							bulletSoundClone = GameObject.Instantiate (currentbulletSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;						
							StartCoroutine (Reload (0.3f));

						} else if (weaponSelected == 2) {
							StartCoroutine (CreateBullet (currentBulletSpawn, 0));
							bulletSoundClone = GameObject.Instantiate (currentbulletSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;						
							StartCoroutine (Reload (0.6f));						
						
						} else if (weaponSelected == 3) {
							// Six pellets, one per weapon-3 spawn, staggered by up to 0.08 s; a
							// single sound plays for the whole burst.
							StartCoroutine (CreateBullet (weapon3BulletSpawn1, 0));
							StartCoroutine (CreateBullet (weapon3BulletSpawn2, 0.05f));
							StartCoroutine (CreateBullet (weapon3BulletSpawn3, 0.03f));
							StartCoroutine (CreateBullet (weapon3BulletSpawn4, 0.08f));
							StartCoroutine (CreateBullet (weapon3BulletSpawn5, 0.04f));
							StartCoroutine (CreateBullet (weapon3BulletSpawn6, 0.02f));
							bulletSoundClone = GameObject.Instantiate (currentbulletSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;	
							StartCoroutine (Reload (0.5f));

						} else if (weaponSelected == 4) {
							// Weapon 4 plays its sound inside CreateBullet and starts no Reload.
							StartCoroutine (CreateBullet (currentBulletSpawn, 0));

						} else if (weaponSelected == 5) {
							// Four rounds from one spawn, 0.1 s apart, ending 0.3 s after the
							// press and inside weapon 5's 0.4 s cooldown.
							StartCoroutine (CreateBullet (currentBulletSpawn, 0));
							StartCoroutine (CreateBullet (currentBulletSpawn, 0.1f));
							StartCoroutine (CreateBullet (currentBulletSpawn, 0.2f));
							StartCoroutine (CreateBullet (currentBulletSpawn, 0.3f));
							bulletSoundClone = GameObject.Instantiate (currentbulletSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;	

						} else if (weaponSelected == 6) {
							StartCoroutine (CreateBullet (currentBulletSpawn, 0));
							bulletSoundClone = GameObject.Instantiate (currentbulletSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;	

						} else if (weaponSelected == 7) {
							StartCoroutine (CreateBullet (currentBulletSpawn, 0));
							bulletSoundClone = GameObject.Instantiate (currentbulletSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;	
							StartCoroutine (Reload (0.6f));						
					
						} else if (weaponSelected == 8) {
							StartCoroutine (CreateBullet (currentBulletSpawn, 0));
							bulletSoundClone = GameObject.Instantiate (currentbulletSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;	
							StartCoroutine (Reload (0.6f));						
						}
					
						// This is the only call that reopens the gate. For example, weapon 2 waits
						// 1.8 s before another shot can start.
						StartCoroutine (ResetShot (weaponShotTime));
					
						// Damage is dealt once per press from the sphere-cast hit, however many
						// projectiles were spawned. Weapon 8 skips character damage here but still
						// reaches the vehicle branch below.
						if (raycastHit && weaponSelected != 8) {							
							StartCoroutine (Effects(aimHit));
						}
					
						if (raycastHitVehicle) {
							StartCoroutine (VehicleEffects(aimHit));
						}
					}
				}


				// Throw grenade.
				if (CnControls.CnInputManager.GetButtonDown ("Grenade") && !grenadeThrow) {
					// GetButtonDown is true only for the press itself. Weapon models are hidden
					// and WeaponType goes to 0, while weaponSelected, the crosshairs and the shoot
					// gate are left as they are.
					anim.SetInteger ("WeaponType", 0);
					weapon1.SetActive(false);
					weapon2.SetActive(false);
					weapon3.SetActive(false);
					weapon4.SetActive(false);
					weapon5.SetActive(false);
					weapon6.SetActive(false);
					weapon7.SetActive(false);
					weapon8.SetActive(false);

					anim.SetTrigger ("Grenade");
					grenadeThrow = true;
					Debug.Log("Grenade");
					StartCoroutine (ThrowGrenade());
				}
			}
		}

		/// <summary>
		/// Invoked by Start after one second so that FixedUpdate starts running.
		/// </summary>
		private void StartGame(){
			gameStarted = true;
		}

		/// <summary>
		/// Arms weapon weaponNo, or none for 0. It resumes time at scale 1 and hides all models and
		/// crosshairs. Any number above 0 turns on the aiming rig: animator layers 1 and 2, the aim
		/// camera, aim stick and shoot button; any other number turns on the standard rig. It then
		/// loads that weapon's model, crosshair, spawn, sound, cooldown and bulletStrength, so a
		/// number above 8 gets the aiming rig but keeps the previous spawn, sound and cooldown.
		/// </summary>
		public void WeaponSelect(int weaponNo){
			weaponSelected = weaponNo;
			Time.timeScale = 1;
			shootActive = true;
			characterControlPanel.SetActive (true);
			weapon1.SetActive(false);
			weapon2.SetActive(false);
			weapon3.SetActive(false);
			weapon4.SetActive(false);
			weapon5.SetActive(false);
			weapon6.SetActive(false);
			weapon7.SetActive(false);
			weapon8.SetActive(false);
			crosshair1.SetActive(false);
			crosshair2.SetActive(false);
			crosshair3.SetActive(false);
			crosshair4.SetActive(false);
			crosshair5.SetActive(false);
			crosshair6.SetActive(false);
			crosshair7.SetActive(false);
			crosshair8.SetActive(false);

			anim.SetInteger ("WeaponType", weaponSelected);

			if (weaponSelected > 0) {
				weaponHeader.SetActive (true);
				anim.SetBool ("Aiming", true);
				anim.SetLayerWeight (1, 1);
				anim.SetLayerWeight (2, 1f);
				aimCamera.GetComponent<Camera> ().enabled = true;
				standardCamera.GetComponent<Camera> ().enabled = false;

				aimBase.enabled = true;
				aimStick.enabled = true;
				shootBtn.SetActive (true);
			} else {
				weaponHeader.SetActive (false);
				anim.SetBool ("Aiming", false);
				anim.SetLayerWeight (1, 0);
				anim.SetLayerWeight (2, 0);
				aimCamera.GetComponent<Camera> ().enabled = false;
				standardCamera.GetComponent<Camera> ().enabled = true;

				aimBase.enabled = false;
				aimStick.enabled = false;
				shootBtn.SetActive (false);
			}
			
			
			if (weaponSelected == 1) {
				weapon1.SetActive (true);
				crosshair1.SetActive (true);
				currentBulletSpawn = weapon1BulletSpawn.transform;
				currentbulletSoundPrefab = weapon1SoundPrefab;
				weaponShotTime = 0.6f;
				bulletStrength = 10f;

			} else if (weaponSelected == 2) {
				weapon2.SetActive (true);
				crosshair2.SetActive (true);
				currentBulletSpawn = weapon2BulletSpawn.transform;
				currentbulletSoundPrefab = weapon2SoundPrefab;
				weaponShotTime = 1.8f;
				bulletStrength = 50f;

			} else if (weaponSelected == 3) {
				weapon3.SetActive (true);
				crosshair3.SetActive (true);
				currentBulletSpawn = weapon3BulletSpawn.transform;
				currentbulletSoundPrefab = weapon3SoundPrefab;
				weaponShotTime = 1.8f;
				bulletStrength = 5f;

			} else if (weaponSelected == 4) {
				weapon4.SetActive (true);
				crosshair4.SetActive (true);
				currentBulletSpawn = weapon4BulletSpawn.transform;
				currentbulletSoundPrefab = weapon4SoundPrefab;
				weaponShotTime = 0.06f;
				bulletStrength = 2f;

			} else if (weaponSelected == 5) {
				weapon5.SetActive (true);
				crosshair5.SetActive (true);
				currentBulletSpawn = weapon5BulletSpawn.transform;
				currentbulletSoundPrefab = weapon5SoundPrefab;
				weaponShotTime = 0.4f;
				bulletStrength = 3f;

			} else if (weaponSelected == 6) {
				weapon6.SetActive (true);
				crosshair6.SetActive (true);
				currentBulletSpawn = weapon6BulletSpawn.transform;
				currentbulletSoundPrefab = weapon6SoundPrefab;
				weaponShotTime = 0.08f;
				bulletStrength = 4f;

			} else if (weaponSelected == 7) {
				weapon7.SetActive (true);
				crosshair7.SetActive (true);
				currentBulletSpawn = weapon7BulletSpawn.transform;
				currentbulletSoundPrefab = weapon7SoundPrefab;
				weaponShotTime = 1f;
				bulletStrength = 30f;

			} else if (weaponSelected == 8) {
				weapon8.SetActive (true);
				crosshair8.SetActive (true);
				currentBulletSpawn = weapon8BulletSpawn.transform;
				currentbulletSoundPrefab = weapon8SoundPrefab;
				weaponShotTime = 2f;
				bulletStrength = 80f;

			}

			// Shares the choice through the static GameManager.currentWeapon.
			GameManager.currentWeapon = weaponSelected;
		}


		/// <summary>
		/// Waits shootTime, then spawns one projectile from shootPoint. Weapon 8 spawns a rocket;
		/// every other weapon spawns a bullet that records this GameObject as its originator.
		/// Weapon 4 also plays its shot sound here, once per bullet.
		/// </summary>
		IEnumerator CreateBullet(Transform shootPoint,  float shootTime){
			yield return new WaitForSeconds (shootTime);

			if (weaponSelected == 3) {
				bulletClone = GameObject.Instantiate (bulletPrefab, shootPoint.position, shootPoint.rotation) as GameObject;
				bulletClone.GetComponent<Bullet> ().bulletOriginator = gameObject;

			} else if (weaponSelected == 4) {
				bulletClone = GameObject.Instantiate (bulletPrefab, shootPoint.position, shootPoint.rotation) as GameObject;
				bulletSoundClone = GameObject.Instantiate (currentbulletSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;	
				bulletClone.GetComponent<Bullet> ().bulletOriginator = gameObject;

			} else if (weaponSelected == 8) {
				rocketClone = GameObject.Instantiate (rocketPrefab, shootPoint.position, shootPoint.rotation) as GameObject;
				// Hides the rocket shown on the launcher once the real one leaves, until Reload.
				// Rockets get no originator.
				rocketDummy.SetActive (false);

			} else {
				bulletClone = GameObject.Instantiate (bulletPrefab, shootPoint.position, shootPoint.rotation) as GameObject;
				bulletClone.GetComponent<Bullet> ().bulletOriginator = gameObject;

			}
		}

		/// <summary>
		/// Runs the post-shot cue after reloadTime. Weapon 1 ends the Shoot pose, weapons 2 and 7
		/// play the reload sound, weapon 3 plays a 0.5 s Reload animation and then ends Shoot, and
		/// weapon 8 shows the rocket again. Weapons 4, 5 and 6 never start it.
		/// </summary>
		IEnumerator Reload(float reloadTime){
			yield return new WaitForSeconds (reloadTime);

			if (weaponSelected == 1) {
				anim.SetBool ("Shoot", false);
			}else if (weaponSelected == 2) {
				bulletReloadSoundClone = GameObject.Instantiate (weapon2ReloadSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;	

			}else if (weaponSelected == 3) {
				anim.SetBool ("Reload", true);
				yield return new WaitForSeconds (0.5f);
				anim.SetBool ("Reload", false);
				anim.SetBool ("Shoot", false);

			}else if (weaponSelected == 7) {
				bulletReloadSoundClone = GameObject.Instantiate (weapon2ReloadSoundPrefab, currentBulletSpawn.position, currentBulletSpawn.rotation) as GameObject;				
			}else if (weaponSelected == 8) {
				// The launcher shows its rocket again.
				rocketDummy.SetActive (true);
			}
		}

		/// <summary>
		/// Reopens the shot gate and ends the Shoot animation after the weapon's cooldown.
		/// </summary>
		IEnumerator ResetShot(float resetTime){
			yield return new WaitForSeconds (resetTime);
			shooting = false;
			anim.SetBool ("Shoot", false);
		}

		/// <summary>
		/// Shows the held grenade, releases the prefab at grenadeSpawn after 1.6 s, and clears
		/// grenadeThrow 1 s after that.
		/// </summary>
		IEnumerator ThrowGrenade(){
			grenade.SetActive (true);
			yield return new WaitForSeconds (1.6f);
			grenadeClone = GameObject.Instantiate (grenadePrefab, grenadeSpawn.position, grenadeSpawn.rotation) as GameObject;
			grenade.SetActive (false);
			yield return new WaitForSeconds (1f);
			grenadeThrow = false;
		}


		// Effects
		IEnumerator Effects(RaycastHit aimHit){
			// The hit passed in is a copy that hides the field of the same name. After 0.3 s the
			// transform test is false if that object has been destroyed, and then nothing spawns.
			// Blood and impact effects appear at the hit object's position, not at the hit point,
			// and the damage and shot-by-player flag go to components on its root.
			yield return new WaitForSeconds (0.3f);

			if (aimHit.transform) {
				bloodClone = GameObject.Instantiate (bloodPrefab, aimHit.transform.position, Quaternion.identity) as GameObject;
				bulletExpClone = GameObject.Instantiate (bulletExpPrefab, aimHit.transform.position, Quaternion.identity) as GameObject;

				// Damage
				if (aimHit.transform.root.GetComponent<CharacterHealth> ()) {						
					aimHit.transform.root.GetComponent<CharacterHealth> ().Damage ("Bullet", transform.position, aimHit);
				}

				// shoot back
				if (aimHit.transform.root.GetComponent<DoneEnemyAI> ()) {
					aimHit.transform.root.GetComponent<DoneEnemyAI> ().characterShotbyPlayer = true;
				}
			}
		}



		// Vehicle Effects
		IEnumerator VehicleEffects(RaycastHit aimHit){
			// Works like Effects but for vehicles: the effect spawns at the exact hit point, and
			// VehicleScript is looked up on the hit transform itself rather than its root.
			yield return new WaitForSeconds (0.3f);

			if (aimHit.transform) {				
				vehicleHitEffectClone = GameObject.Instantiate (vehicleHitEffectPrefab, aimHit.point, Quaternion.identity) as GameObject;

				// Damage
				if (aimHit.transform.GetComponent<VehicleScript> ()) {						
					aimHit.transform.GetComponent<VehicleScript> ().Damage ("Bullet", transform.position);
				}
			}
		}


		/// <summary>
		/// Touching anything tagged Water ends the game and sets the player's health to 0.
		/// </summary>
		void OnCollisionEnter(Collision col){
			if(col.transform.tag == "Water") {
				GameManager.gameOver = true;
				GetComponent<DonePlayerHealth>().health = 0;
			}

				
		}

	}
}
