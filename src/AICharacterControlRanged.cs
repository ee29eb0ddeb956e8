/*
 * A ranged enemy that turns to face the car and switches at random between walking toward it and
 * standing still to aim, firing once midway through each aiming phase. Every frame it raycasts
 * from tracerSpawnLoc toward a point near the car that sways with a sine of time, and draws that
 * ray with the LineRenderer. The ray's hit point also sets the direction and strength of the
 * projectile launched in Fire. timer paces the phases and shootTimer times the shot within a
 * phase. Death goes through impactWithCar as a ragdoll, and its remove flag decides whether the
 * wave counters are decremented.
 */
using UnityEngine;


/// <summary>
/// Controls our AI Characters
/// </summary>
[RequireComponent(typeof (ThirdPersonCharacter))]
public class AICharacterControlRanged : MonoBehaviour
{
	/// <summary>
	/// Distance the car must move from the last destination before a new path is requested; the
	/// check runs only when a new phase starts.
	/// </summary>
	public float targetChangeTolerance = 1f;

    //This is the character the AI is trying to follow
    public UnityEngine.Transform target;

    //Controlling vars
    public bool dead = false;
    public int points;
    public float moveTimer;

    //To prevent a permanent attack on things, we limit our chances of shooting via an aiming phase.
    private float timer;
    /// <summary>
    /// Set to half the phase length when each phase starts, so the shot lands mid-phase; after
    /// firing it is set to 100000 to block a second shot in the same phase.
    /// </summary>
    private float shootTimer;
    /// <summary>
    /// Chance that a phase is spent aiming: a roll above this value moves instead, so 0.3 gives
    /// about 30% aiming phases.
    /// </summary>
    public float idleProbability;

    private Vector3 targetPos;
    private bool aiming;

    public float damage = 10;
    public ParticleSystem muzzle;
    public GameObject tracer;
    public Transform tracerSpawnLoc;
    public float aimVariance;
    private LineRenderer LR;
    private Vector3 targetLoc;
    /// <summary>
    /// Only element 0 is written in Update, which stores the car position sampled every 0.2
    /// seconds; the array holds oldCarPosLength entries.
    /// </summary>
    private Vector3[] oldCarPos;
    private float carPosTimer = 0.2f;
    private int oldCarPosLength = 15;

    public Vector3 targetOffset;
    private RaycastHit rayHit;
    public Material deadMat;
    /// <summary>
    /// Frequency of the sway added to the aim point, drawn per enemy from 0 to 0.5; at 0 the sine
    /// stays 0 and the aim point is simply 1 unit above the car.
    /// </summary>
    private float randAimDiff;
    public Transform torso;

    public UnityEngine.NavMeshAgent agent { get; private set; }
    public ThirdPersonCharacter character { get; private set; }

    //=============================Before gameplay===================================

    //================================================================================
    //Start
    //Initializes object over the course of its life.
    //================================================================================
    private void Start()
    {
        
		targetLoc = transform.position;
        oldCarPos = new Vector3[oldCarPosLength];
        for (int i = 0; i < oldCarPosLength; i++)
            oldCarPos[i] = new Vector3(0.0f, 0.0f, 0.0f);

        agent = GetComponentInChildren<UnityEngine.NavMeshAgent>();
        character = GetComponent<ThirdPersonCharacter>();
        // May be null; Update checks for it, and impactWithCar fetches it again if it is missing.
        LR = GetComponent<LineRenderer>();

		turnOffRagdoll();

        //get our target to start

	    target = GameManager.instance.car.transform;

        // A random start offset staggers the first phase decisions of enemies that spawn together.
        timer = UnityEngine.Random.Range(0.0f, 0.5f);

        randAimDiff = UnityEngine.Random.Range(0.0f, 0.5f);
    }

    //================================================================================
    //SetTarget
    //Used to change target on the fly
    //================================================================================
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
        carPosTimer -= Time.deltaTime;
        if (carPosTimer < 0.0f)
        {
            carPosTimer = 0.2f;
            oldCarPos[0] = GameManager.instance.car.transform.position;
        }
        if (LR != null && tracerSpawnLoc != null)
        {
            // The aim point is the car position plus (sin(t·f), 1, sin(t·f)): raised 1 unit and
            // swaying up to ±1 on x and z. With f = 0.5 and t = π, the offset is (1,1,1).
            Physics.Raycast(tracerSpawnLoc.position,
                Vector3.Normalize(GameManager.instance.car.transform.position +
                                  new Vector3(Mathf.Sin(Time.time*randAimDiff), 1f,
                                      Mathf.Sin(Time.time*randAimDiff)) - tracerSpawnLoc.position),
                out rayHit, 10000.0f);
            // The drawn line runs from the muzzle to the ray's hit point, which Fire later reuses.
            LR.SetPosition(0, tracerSpawnLoc.position);
            LR.SetPosition(1, rayHit.point);
        }

        // Uses the car's x and z with this enemy's own height, so the enemy only turns around its
        // vertical axis.
        if (!dead)
            transform.LookAt(Vector3.Scale(GameManager.instance.car.transform.position, new Vector3(1, 0, 1)) + new Vector3(0, transform.position.y, 0));

		//to avoid attacking you constantly, there's an aiming phase.
        timer -= Time.deltaTime;
        shootTimer -= Time.deltaTime;

        // Checked before a new phase can begin, so the aiming flag still belongs to the phase that
        // set the current shootTimer.
        if (aiming && shootTimer < 0.0f && !dead)
        {
            shootTimer = 100000.0f;
            Fire();
        }

        if (timer < 0.0f && !dead)
        {
            // A roll above idleProbability starts a moving phase; otherwise target is cleared,
            // which makes the character stand still while aiming.
            if (UnityEngine.Random.Range(0.0f, 1.0f) > idleProbability)
            {
                target = GameManager.instance.car.transform;
                aiming = false;
            }
            else
            {
                aiming = true;
                target = null;
            }

            // With moveTimer at 2, a phase lasts between 2 and 2.5 seconds, and an aiming phase
            // fires between 1 and 1.25 seconds in.
            timer = moveTimer + UnityEngine.Random.Range(0.0f, 0.5f);
            shootTimer = timer / 2;


            // Destinations are updated only at phase starts, so the enemy keeps its path for the
            // whole moving phase.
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


        if (target != null)
		{
				agent.transform.position = transform.position;
				character.Move (agent.desiredVelocity , false, false, targetPos);
		}
		else
			character.Move(Vector3.zero, false, false, transform.position + transform.forward * 100);
    }

    //================================================================================
    //Ouch!
    //================================================================================
    public void Fire()
    {
        muzzle.Play();
		// The clip depends on the parent's name: one clip under "AICharacters", another for any
		// other parent.
		if(transform.parent.name == "AICharacters")
			SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.gunShotClip, audio);
		else
			SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.suvGunShot1, audio);
        GameObject shrapnel = Instantiate(tracer, transform.position, transform.rotation) as GameObject;
        // Parenting, zeroing the local position, then unparenting places the tracer at the muzzle
        // without making it follow the gun afterwards.
        shrapnel.transform.parent = tracerSpawnLoc.transform;
        shrapnel.transform.localPosition = new Vector3(0, 0, 0);
        shrapnel.transform.parent = null;
        // Moves the tracer 20% of the way from the enemy toward the car; with the car 10 units
        // away it starts 2 units ahead.
        shrapnel.transform.position += (GameManager.instance.car.transform.position - transform.position)*0.2f;
        shrapnel.transform.LookAt(GameManager.instance.car.transform.position + targetOffset);

        // The force is the vector to this frame's ray hit times 40, so more distant hits give
        // faster shots.
        shrapnel.transform.GetChild(0).rigidbody.AddForce((rayHit.point - tracerSpawnLoc.position) * 40);
        shrapnel.transform.GetChild(0).GetComponent<Bullet>().owner = gameObject;

        // The spawned tracer is removed after two seconds whether or not it has hit anything.
        Destroy(shrapnel, 2.0f);
    }

    private void turnOffRagdoll()
    {
        Rigidbody[] ragdollBodies = transform.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody myRigidbody in ragdollBodies)
        {
            // Skips any body with no parent or whose parent is "AICharacters", leaving the root
            // body out of the ragdoll switch.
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
                GetComponent<Animator>().enabled = false;
            }


        }
    }



    private const float IMPACT_FORCE = 1.0f;
    private void OnCollisionEnter(UnityEngine.Collision other)
    {

        // Other fast bodies (speed above 15) kill only when this enemy's parent is named
        // "AICharacters"; the car needs speed above 5 in every case.
        if (other.gameObject.name == "Car" && other.gameObject.rigidbody.velocity.magnitude > 5f && !dead
            || other.gameObject.name != "Car" && !dead && other.gameObject.rigidbody && (other.gameObject.rigidbody.velocity.magnitude > 15f && transform.parent.name == "AICharacters"))
            impactWithCar(true);
    }

    /// <summary>
    /// With remove false, the wave counters are left as they are, but the slow-motion check still
    /// runs.
    /// </summary>
    public void impactWithCar(bool remove)
    {
        GameManager.instance.rangedKilled++;
        collider.enabled = false;
        // impactWithCar is public and can run before Start has assigned LR, so the component is
        // fetched here if needed.
        if (LR == null)
        {
            LR = GetComponent<LineRenderer>();
        }
        LR.enabled = false;
        MeshRenderer[] renderers = transform.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer myRenderer in renderers)
            myRenderer.material = deadMat;

		SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.hoodImpactClip1, audio);
        turnOnRagdoll();

        target = null;

        // Frees the root body so it falls and tumbles with the ragdoll.
        rigidbody.useGravity = true;
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.angularDrag = 1;

        ComboManager.instance.UpdateScore(points); //add points

        GameManager.instance.UpdateTime(5); // add to the timer
        GetComponent<Animator>().enabled = false;

		if(remove){
			WaveManager.instance.enemyCounter--;    //one less enemy
			WaveManager.instance.currRanged--;
		}
        // Slow motion starts only when this death leaves the wave counter at zero.
        if (WaveManager.instance.enemyCounter == 0)
        {
            GameManager.instance.SlowMo();
        }

        dead = true;
        Instantiate(GameManager.instance.bloodSplatter, transform.position,
            GameManager.instance.bloodSplatter.transform.rotation);

        // Blood paint radius grows with car speed divided by 10, so a slow car leaves a small
        // mark.
        CarPainter.instance.PaintVertexColorsWithParams(transform.position, FloorScript.instance.bloodPaintRadiusChar * GameManager.instance.car.rigidbody.velocity.magnitude / 10f, FloorScript.instance.bloodPaintBlendChar);
        
        // The delay keeps the ragdoll and dead material in view for ten seconds before the object
        // is removed.
        Destroy(this.gameObject, 10);
    }
}
