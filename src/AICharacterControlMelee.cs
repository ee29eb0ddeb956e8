/*
 * A melee enemy that chases the car with a NavMeshAgent and dies as a ragdoll when struck hard
 * enough. Start turns the ragdoll bodies off, takes the car as its target and randomly shows
 * either the pipe or the bat. While alive, Update re-reads the car as target and re-paths the
 * agent only when the car has moved past targetChangeTolerance, then feeds the agent's desired
 * velocity to ThirdPersonCharacter.Move. OnCollisionEnter sends qualifying hits to impactWithCar,
 * which updates score, time and wave counters, sets dead and destroys the object ten seconds
 * later.
 */
using UnityEngine;


/// <summary>
/// Controls our AI Characters
/// </summary>
[RequireComponent(typeof (ThirdPersonCharacter))]
public class AICharacterControlMelee : MonoBehaviour
{
	/// <summary>
	/// Distance the car must move from the last destination before the agent is re-pathed; with 1,
	/// a 0.6-unit shift keeps the old path.
	/// </summary>
	public float targetChangeTolerance = 1f;

    //This is the character the AI is trying to follow
    public UnityEngine.Transform target;

    //Controlling vars
    public bool dead = false;
    public int points;
    public float moveTimer;

    private float timer;
    private float shootTimer;

    private Vector3 targetPos;
    private bool aiming;
    private bool lastEnemy = false;

    public float damage = 10;
    public Material deadMat;
    public GameObject hips;

    private float slowMoTimer = 0.5f;
    public GameObject pipe;
    public GameObject bat;

    public UnityEngine.NavMeshAgent agent { get; private set; }
    public ThirdPersonCharacter character { get; private set; }

    //=============================Before gameplay===================================

    //================================================================================
    //Start
    //Initializes object over the course of its life.
    //================================================================================
    private void Start()
    {
	    // The agent may sit on a child, so its transform is moved back onto this one each frame in
	    // Update.
	    agent = GetComponentInChildren<UnityEngine.NavMeshAgent>();
        character = GetComponent<ThirdPersonCharacter>();

		// Leaves the bone bodies kinematic with colliders off, so only the root collider receives
		// the hits checked in OnCollisionEnter.
		turnOffRagdoll();

	    target = GameManager.instance.car.transform;

        timer = Random.Range(0.0f, 0.5f);

        // The integer overload excludes the upper bound, so the roll is 0 or 1: 0 shows the pipe,
        // 1 the bat.
        if (Random.Range(0,2) == 0)
        {
            pipe.SetActive(true);
            bat.SetActive(false);
        }
        else
        {
            bat.SetActive(true);
            pipe.SetActive(false);
        }
    }

    public void SetTarget(UnityEngine.Transform target)
    {
        this.target = target;
    }

    //================================================================================
    //Update
    //Called once every frame, runs whatever logic is necessary to control our character
    //================================================================================
    void Update()
    {
        if (!dead)
        {
            // Re-read every frame while alive, so a target given through SetTarget is replaced on
            // the next frame.
            target = GameManager.instance.car.transform;

            aiming = false;

            {
                timer = moveTimer + Random.Range(0.0f, 0.5f);
                shootTimer = timer / 2;


                if (target != null)
                {
                    //===========================moving to target=========================

                    if ((target.position - targetPos).magnitude > targetChangeTolerance)
                    {
                        targetPos = target.position;
                        agent.SetDestination(targetPos);
                    }
                }
            }
        }


        // After impactWithCar sets target to null, the else branch passes zero velocity and a look
        // point 100 units ahead.
        if (target != null)
		{
				// The character moves itself through Move; the agent only supplies
				// desiredVelocity, so its position is kept in step here.
				agent.transform.position = transform.position;
				character.Move (agent.desiredVelocity , false, false, targetPos);
		}
		else
			character.Move(Vector3.zero, false, false, transform.position + transform.forward * 100);

    }

    public void Fire()
    {
        // Damage is reported together with this transform, then the character turns to face the
        // target.
        GameManager.instance.updateDamage(damage, transform);
		SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.meleeAttack1, audio); 
        transform.LookAt(target);
    }

    private void turnOffRagdoll()
    {
        Rigidbody[] ragdollBodies = transform.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody myRigidbody in ragdollBodies)
        {
            // Skips any body with no parent or whose parent is named "AICharacters", which leaves
            // the root body alone when the enemy sits under that container.
            if (myRigidbody.transform.parent && myRigidbody.transform.parent.name != "AICharacters")
            {
                myRigidbody.isKinematic = true;
                myRigidbody.useGravity = true;
                myRigidbody.gameObject.collider.enabled = false;
            }
        }
    }
    private void turnOnRagdoll()
    {
        Rigidbody[] ragdollBodies = transform.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody myRigidbody in ragdollBodies)
        {
            if (myRigidbody.transform.parent && myRigidbody.transform.parent.name != "AICharacters")
            {
                myRigidbody.isKinematic = false;
                myRigidbody.useGravity = true;
                myRigidbody.gameObject.collider.enabled = true;
            }
            else
            {
                // Reached for the skipped root body, so the Animator stops driving the bones once
                // they become physical.
                GetComponent<Animator>().enabled = false;
            }
                

        }
    }



    private const float IMPACT_FORCE = 1.0f;

    private void OnCollisionEnter(UnityEngine.Collision other)
    {

        // && binds tighter than ||: the object named "Car" must exceed speed 5, while any other
        // object needs a rigidbody and speed above 15; both cases require !dead. A car at 6 kills,
        // a crate at 10 does not.
        if (other.gameObject.name == "Car" && other.gameObject.rigidbody.velocity.magnitude > 5f && !dead
            || other.gameObject.name != "Car" && !dead && other.gameObject.rigidbody && other.gameObject.rigidbody.velocity.magnitude > 15f)
            impactWithCar();
    }


    public void impactWithCar()
    {
        // Turning the root collider off first stops later contacts from producing more collision
        // events during the death sequence.
        collider.enabled = false;
        GameManager.instance.thugsKilled++;
		SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.hoodImpactClip1, audio);
        turnOnRagdoll();

        target = null;

        MeshRenderer[] renderers = transform.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer myRenderer in renderers)
            myRenderer.material = deadMat;

        ComboManager.instance.UpdateScore(points); //add points

        GameManager.instance.UpdateTime(5); // add to the timer

        WaveManager.instance.enemyCounter--;    //one less enemy
        WaveManager.instance.currMelee--;

        dead = true;

        // Only the kill that brings the wave counter to zero triggers slow motion.
        if (WaveManager.instance.enemyCounter == 0)
        {
            GameManager.instance.SlowMo();
        }

        Instantiate(GameManager.instance.bloodSplatter, transform.position,
            GameManager.instance.bloodSplatter.transform.rotation);

        // The paint radius scales with car speed divided by 10; at speed 20 it is twice
        // bloodPaintRadiusChar, and at speed 0 it is zero.
        CarPainter.instance.PaintVertexColorsWithParams(transform.position, FloorScript.instance.bloodPaintRadiusChar * GameManager.instance.car.rigidbody.velocity.magnitude / 10f, FloorScript.instance.bloodPaintBlendChar);

        // The delay keeps the ragdoll and dead material visible for ten seconds.
        Destroy(this.gameObject, 10);
    }
}
