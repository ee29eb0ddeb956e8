/*
 * Drives one shotgun enemy that walks toward the car on a navmesh, fires jittered bullets at it,
 * and falls into a ragdoll when hit hard. Update makes a new chase-or-idle decision at staggered
 * intervals and checks whether the car is close enough to shoot. Each frame it then feeds the
 * agent's desired velocity into the character. Fire spawns a tracer tagged with this object as
 * owner, so Bullet can read its damage. A hard enough collision calls impactWithCar, which marks
 * the enemy dead, updates the shared score, time and wave counters, and paints blood on the car.
 */
using UnityEngine;

[RequireComponent(typeof(ThirdPersonCharacter))]
public class AICharacterControlShotgun : MonoBehaviour
{
    public float targetChangeTolerance = 1.0f;
    public UnityEngine.NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
    public ThirdPersonCharacter character { get; private set; } // the character we are controlling
    public Transform target;                                    // target to aim for
	public float damage = 10.0f;
	public bool dead;
	public int points;
	/// <summary>
	/// Counts down to the next chase-or-idle decision; Start seeds it with 0 to 0.5 s so enemies
	/// spawned together do not all decide in the same frame.
	/// </summary>
	float timer;
    public float moveTimer;
	/// <summary>
	/// Counts down to the next shot; it is set to 2 s after each shot and to half the decision
	/// interval at each decision.
	/// </summary>
	float shootTimer;
    public float idleProbability;
	public ParticleSystem muzzle;
	public GameObject tracer;
	public Transform tracerSpawnLoc;
	/// <summary>
	/// Last destination sent to the agent, kept so the agent is not repathed while the car stays
	/// within targetChangeTolerance of it.
	/// </summary>
	Vector3 targetPos;
	/// <summary>
	/// Set at each decision if the car was within 10.5 units then; it stays set until the next
	/// decision even if the car drives away.
	/// </summary>
	bool aiming;
	public float aimVariance;
	public Material deadMat;
	
	private const float IMPACT_FORCE = 1.0f;

    private void Start()
    {
        // get the components on the object we need
        agent = GetComponentInChildren<UnityEngine.NavMeshAgent>();
        character = GetComponent<ThirdPersonCharacter>();
		
		// Limb bodies start kinematic with colliders off, so only the root body and the animator
		// move the enemy until it dies.
		turnOffRagdoll();
		target = GameManager.instance.car.transform;
		
		timer = Random.Range(0,0.5f);
    }

    private void Update()
    {
		if(!dead)
		{
			transform.LookAt(GameManager.instance.car.transform.position);
		}
		timer -= Time.deltaTime;
		shootTimer -= Time.deltaTime;
		
		// Example: moveTimer 3 and a roll of 0.2 give a 3.2 s interval and a first shot at 1.6 s;
		// the 2 s cooldown would end at 3.6 s, after the next decision resets shootTimer, so
		// intervals under 4 s fire once each.
		if(aiming && shootTimer < 0.0f && !dead)
		{
			shootTimer = 2.0f;
			Fire();
			
		}
		
		
		if(timer < 0.0f && !dead)
		{
			
			// Idles with probability idleProbability; a value of 1 always idles and 0 almost
			// always chases.
			if(Random.Range(0.0f,1.0f) > idleProbability)
			{
				target = GameManager.instance.car.transform;
			}
			else
			{
				target = null;
			}
			timer = moveTimer  + UnityEngine.Random.Range(0,0.5f);
			shootTimer = timer / 2.0f;
			
			if(target != null)
			{
				if(Vector3.Distance(transform.position,target.transform.position) < 10.5f)
				{
					aiming = true;
				}
				else
				{
					aiming = false;
				}
			}
			
			
			if(target != null)
			{
				// Repaths only when the car has moved more than targetChangeTolerance from the
				// last destination sent.
				if((target.position - targetPos).magnitude > targetChangeTolerance)
				{
					targetPos = target.position;
					agent.SetDestination(targetPos);
				}
			}
		}
		
		
		// While chasing, the character looks at targetPos; while idle, the look point 100 units
		// straight ahead keeps its current heading.
		if(target != null)
		{
			// use the values to move the character
			agent.transform.position = transform.position;
			character.Move(agent.desiredVelocity, false, false,targetPos);
		}
		else
		{
			// stop the character
			character.Move(Vector3.zero, false, false, transform.position + transform.forward * 100.0f);
		}
    }
	
	public void Fire()
	{
		muzzle.Play();
		
		SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.shotGunClip, audio);
		
		var tracerI = (GameObject)Instantiate(tracer,transform.position,transform.rotation);
		// Parenting to tracerSpawnLoc with a zero local position and then unparenting puts the
		// tracer at the spawn point in world space; it is then lifted 1 unit and moved a fifth of
		// the way toward the car.
		tracerI.transform.parent = tracerSpawnLoc.transform;
		tracerI.transform.localPosition = new Vector3(0,0,0);
		tracerI.transform.parent = null;
		tracerI.transform.position += new Vector3(0,1,0) + (GameManager.instance.car.transform.position - transform.position) * 0.2f;
		tracerI.transform.LookAt(GameManager.instance.car.transform.position);
		// Force is 40 times the vector from the spawn point to a point around the car's x and z
		// with y near 0, each axis jittered by up to aimVariance, so farther cars get harder
		// pushes; a car 10 units away gives about 400.
		tracerI.transform.GetChild(0).rigidbody.AddForce( ((new Vector3(GameManager.instance.car.transform.position.x + Random.Range(-aimVariance,aimVariance),(0.0f + Random.Range(-aimVariance,aimVariance)),GameManager.instance.car.transform.position.z + Random.Range(-aimVariance,aimVariance)) - tracerSpawnLoc.position)) * 40.0f);
		// Bullet reads this owner to choose which damage value to deal.
		tracerI.transform.GetChild(0).GetComponent<Bullet>().owner = gameObject;
		Destroy(tracerI,2.0f);
	}
	
	
    public void SetTarget(Transform target)
    {
        this.target = target;
    }
	
	void turnOffRagdoll()
	{
		foreach (Rigidbody rb in transform.GetComponentsInChildren<Rigidbody>()) 
		{
			// Bodies whose parent is null or named AICharacters are left as they are; every other
			// body in the hierarchy is frozen and has its collider turned off.
			if(rb.transform.parent != null && rb.transform.parent.name != "AICharacters")
			{
				rb.isKinematic = true;
				rb.useGravity = true;
				rb.gameObject.collider.enabled = false;
			}
		}
	}
	
	void turnOnRagdoll()
    {
        foreach (Rigidbody rb in transform.GetComponentsInChildren<Rigidbody>()) 
        {
            if(rb.transform.parent != null && rb.transform.parent.name != "AICharacters")
            {
                rb.isKinematic = false;
				rb.useGravity = true;
                rb.gameObject.collider.enabled = true;
            }
            else
            {
                // The bodies that are skipped turn the Animator off instead, so animation stops
                // driving the limbs.
                GetComponent<Animator>().enabled = false;
            }
        }
       
    }
	
	void OnCollisionEnter(Collision other)
    {
        // Operator precedence makes this: alive and hit by Car faster than 5, or alive and hit by
        // any other object whose rigidbody moves faster than 15.
        if(((other.gameObject.name == "Car" && other.gameObject.rigidbody.velocity.magnitude > 5.0f && !dead) || (other.gameObject.name != "Car" && !dead) && other.gameObject.rigidbody != null && other.gameObject.rigidbody.velocity.magnitude > 15.0f))
        {
			impactWithCar();
		}
    }
	
    public void impactWithCar()
    {
		// The root collider goes off first, which leaves collisions to the limb colliders that
		// turnOnRagdoll enables.
		GetComponent<Collider>().enabled = false;
		GameManager.instance.shotgunnersKilled++;

        foreach(MeshRenderer mr in GetComponentsInChildren<MeshRenderer>())
        {
            mr.material = deadMat;
        }

		SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.hoodImpactClip1, audio);
		
		turnOnRagdoll();
		target = null;
		
		GetComponent<Rigidbody>().useGravity = true;
		// Clearing the constraints lets the root tumble freely along with the ragdoll.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		
		GetComponent<Rigidbody>().angularDrag = 1.0f;
		
		ComboManager.instance.UpdateScore(points);
		GameManager.instance.UpdateTime(5);

		GetComponent<Animator>().enabled = false;
		// Both counters drop once for each death; when enemyCounter reaches 0 the last kill of the
		// wave triggers slow motion.
		WaveManager.instance.enemyCounter--;
		WaveManager.instance.currShotgun--;
		dead = true;
		
		if(WaveManager.instance.enemyCounter == 0)
		{
			GameManager.instance.SlowMo();
		}
		
		Instantiate(GameManager.instance.bloodSplatter,transform.position,GameManager.instance.bloodSplatter.transform.rotation);
		// The splash radius scales with car speed: a base radius of 2 at a speed of 20 paints a
		// radius of 4 on the car.
		CarPainter.instance.PaintVertexColorsWithParams(transform.position, FloorScript.instance.bloodPaintRadiusChar * GameManager.instance.car.rigidbody.velocity.magnitude / 10.0f, FloorScript.instance.bloodPaintBlendChar);

        Destroy(gameObject, 10);
    }
}
