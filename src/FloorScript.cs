/*
 * Uses the floor mesh's vertex colors as a paint layer for blood and rain puddles. Start blanks
 * the floor to black and scatters numberOfPuddles puddle centres. Every rainTimer seconds Update
 * paints a random spot near one centre and near one static location, moving through both lists in
 * turn; every rainMoveTimer seconds it shifts every centre by a random offset. Other scripts read
 * the blood radius and blend settings and call the paint methods through the static instance, and
 * GetVertexColorAtPosition reads the blue channel back. Objects that enter its trigger are
 * deactivated and destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorScript : MonoBehaviour
{

    public static FloorScript instance;
    public MeshFilter floor;
    public float blendPower;
    public float radius;
    /// <summary>
    /// The Char pair sizes the car splash when an enemy dies, with the radius scaled by car speed;
    /// CarPainter uses the Rag pair for layer 11 collisions, and the Part pair is used when
    /// particles hit this floor.
    /// </summary>
    public float bloodPaintRadiusChar;
    public float bloodPaintBlendChar;
    public float bloodPaintRadiusRag;
    public float bloodPaintBlendRag;
    public float bloodPaintRadiusPart;
    public float bloodPaintBlendPart;
    /// <summary>
    /// The paint point used for every particle collision, whatever the particle actually hit.
    /// </summary>
    public Transform bloodTrans;

    public bool RainVariables______________________________;
    public List<Vector3> waterLocations;
    public List<Transform> staticWaterLocations;
    /// <summary>
    /// index steps through waterLocations and pIndex through staticWaterLocations, one step per
    /// rain tick.
    /// </summary>
    int index;
    int pIndex;
    float timer;
    float moveTimer;
    public float rainTimer = 0.1f;
    public float rainMoveTimer = 5.0f;
    public float rainMoveDistanceMin = 5.0f;
    public float rainMoveDistanceMax = 10.0f;
    public float rainRad = 1.0f;
    public float rainBlend = 0.2f;
    public float initXRangeMin = -40.0f;
    public float initXRangeMax = 40.0f;
    public float initZRangeMin = -40.0f;
    public float initZRangeMax = 40.0f;
    public float numberOfPuddles = 5;
    public float puddleSize = 10.0f;
    public float staticPuddleSize = 10.0f;
    public float staticPuddleBlend = 0.1f;
    public float staticPuddleRadius = 2.0f;
	
	void Start () 
	{
		// Set in Start, so other scripts see null here until this Start has run.
		instance = this;
		timer = rainTimer;
		moveTimer = rainMoveTimer;
		ResetFloorColor();
		
		for(int c = 0; c < numberOfPuddles; c++)
		{
		
			// Centres lie at y 0 within the init X and Z ranges; with the defaults, each falls in
			// an 80 by 80 square around the origin.
			waterLocations.Add(new Vector3(Random.Range(initXRangeMin,initXRangeMax), 0.0f, Random.Range(initZRangeMin,initZRangeMax)));
			
		}
    }

	void Update()
	{
		timer -= Time.deltaTime;
		
		if(timer < 0.0f)
		{
			timer = rainTimer;
			// Each tick paints a spot offset by up to half of puddleSize on x and z; with
			// puddleSize 10, that is within 5 units of the centre on each axis.
			PaintVertexColorsWithParams(waterLocations[index] + new Vector3(Random.Range(-puddleSize/2.0f,puddleSize/2.0f), 0.0f, Random.Range(-puddleSize/2.0f,puddleSize/2.0f)), rainRad, rainBlend);
			
			index++;
			
			// Wraps once index reaches the float count, so a fractional count wraps after the
			// rounded-up number of puddles made in Start.
			if(index >= numberOfPuddles)
			{
				index = 0;
			}
			
			// Static puddles are painted only when any are assigned, since indexing an empty list
			// would throw.
			if(staticWaterLocations.Count > 0)
			{
			PaintVertexColorsWithParams(staticWaterLocations[pIndex].position + new Vector3(Random.Range(-staticPuddleSize/2.0f,staticPuddleSize/2.0f), 0.0f, Random.Range(-staticPuddleSize/2.0f,staticPuddleSize/2.0f)), staticPuddleRadius, staticPuddleBlend);
			
			pIndex++;
			
			if(pIndex == staticWaterLocations.Count)
			{
				pIndex = 0;
			}
			}
			
		}
		
		moveTimer -= Time.deltaTime;
		
		if(moveTimer < 0.0f)
		{
			// Each centre moves by between rainMoveDistanceMin and rainMoveDistanceMax on each
			// axis, with a random sign; with the defaults 5 and 10, x shifts by -10 to -5 or by 5
			// to 10.
			for(int c = 0; c < numberOfPuddles; c++)
			{
				float xMove;
				// The integer Range leaves out its max, so this picks 0 or 1 with even odds.
				if(Random.Range(0,2) == 0)
				{
					xMove = Random.Range(-rainMoveDistanceMax, -rainMoveDistanceMin);
				}
				else
				{
					xMove = Random.Range(rainMoveDistanceMin, rainMoveDistanceMax);
				}
				
				float zMove;
				if(Random.Range(0,2) == 0)
				{
					zMove = Random.Range(-rainMoveDistanceMax, -rainMoveDistanceMin);
				}
				else
				{
					zMove = Random.Range(rainMoveDistanceMin, rainMoveDistanceMax);
				}
			
				waterLocations[c] = new Vector3(waterLocations[c].x + xMove, waterLocations[c].y, waterLocations[c].z + zMove);
			}
			
			moveTimer = rainMoveTimer;
			
			
		}
	}
	
    private void ResetFloorColor()
    {             
        // mesh.colors returns a copy, so the edited array is assigned back at the end.
        Color[] floorColors = floor.mesh.colors;

        for (int i = 0; i < floorColors.Length; i++)
        {
            floorColors[i] =  Color.black ;
        }

        floor.mesh.colors = floorColors;
    }
	

    /// <summary>
    /// Works like PaintVertexColorsWithParams but uses the radius and blendPower fields and a full
    /// white target, and it logs the vertex count on each call.
    /// </summary>
    public void PaintVertexColors(Vector3 _vertex)
    {
               
        _vertex = NearestVertexTo(_vertex);
        Vector3[] floorVertices = floor.mesh.vertices;
        Color[] floorColors = floor.mesh.colors;

		Debug.Log(floorVertices.Length);
		
        for (int i = 0; i < floorVertices.Length; i++)
        {
            Vector3 wp = floorVertices[i];
            wp = new Vector3(floorVertices[i].x, -floorVertices[i].y, floorVertices[i].z);
            float dist = (wp - _vertex).magnitude;

            if (dist > radius)
            {
                continue;
            }

            Color finalColor = Color.Lerp(floorColors[i], Color.white, blendPower);
            floorColors[i] = finalColor;
        }

        floor.mesh.colors = floorColors;
    }
	
	 public void PaintVertexColorsWithParams(Vector3 _vertex, float _radius, float _blendPower)
    {
               
        _vertex = NearestVertexTo(_vertex);
        Vector3[] floorVertices = floor.mesh.vertices;
        Color[] floorColors = floor.mesh.colors;

        for (int i = 0; i < floorVertices.Length; i++)
        {
            Vector3 wp = floorVertices[i];
            // Mesh y is negated. Distances are measured against the nearest
            // vertex in local space.
            wp = new Vector3(floorVertices[i].x, -floorVertices[i].y, floorVertices[i].z);
            float dist = (wp - _vertex).magnitude;

            if (dist > _radius)
            {
                continue;
            }

            Color finalColor = Color.Lerp(floorColors[i], Color.white * Random.Range(0.5f,1.0f), _blendPower);
            floorColors[i] = finalColor;
        }

        floor.mesh.colors = floorColors;
    }
	

    /// <summary>
    /// Returns the blue channel of the first vertex, in mesh order, whose blue is above 0 and which
    /// lies within 1 unit of the point's nearest vertex, comparing with y negated as the paint
    /// methods do; returns 0 if no vertex qualifies.
    /// </summary>
    public float GetVertexColorAtPosition(Vector3 _point)
    {
        _point = NearestVertexTo(_point);
        Vector3[] floorVertices = floor.mesh.vertices;
        Color[] floorColors = floor.mesh.colors;

        for (int i = 0; i < floorVertices.Length; i++)
        {
            
            Vector3 wp = floorVertices[i];
            wp = new Vector3(floorVertices[i].x, -floorVertices[i].y, floorVertices[i].z);

            if (Vector3.Distance(_point, wp) < 1.0f && floorColors[i].b > 0.0f)
            {
                
                return floorColors[i].b;
            }
        }
        return 0.0f;
    }

    /// <summary>
    /// Scans every floor vertex for the smallest squared distance to the point in this transform's
    /// local space; an empty mesh returns Vector3.zero.
    /// </summary>
    public Vector3 NearestVertexTo(Vector3 _point)
    {

        // convert point to local space
        _point = transform.InverseTransformPoint(_point);

        // loop through each vertex to find the closest one
        float minDistanceSqr = Mathf.Infinity;
        Vector3 nearestVertex = Vector3.zero;
        foreach (Vector3 wv in floor.mesh.vertices)
        {
            Vector3 _point2 = new Vector3(wv.x, wv.y, wv.z);
            Vector3 diff = _point - _point2;
            float distSqr = diff.sqrMagnitude;

            if (distSqr < minDistanceSqr)
            {
                minDistanceSqr = distSqr;
                nearestVertex = _point2;
            }
        }

        return nearestVertex;
    }
	
	void OnParticleCollision(GameObject other)
	{
		PaintVertexColorsWithParams(bloodTrans.position, bloodPaintRadiusPart, bloodPaintBlendPart);
	}

    void OnTriggerEnter(Collider other)
	{
		// Deactivating first stops the object from acting for the rest of this frame, because
		// Destroy only takes effect at the end of the frame.
		other.gameObject.SetActive(false);
		Destroy(other.gameObject);
	}
}
