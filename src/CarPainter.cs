/*
 * Uses the vertex colors of the car body and glass meshes as a paint layer that is blended toward
 * white. Awake blanks both meshes to black, and TrashCarColor fills them with white.
 * PaintVertexColorsWithParams snaps a world hit point to the nearest vertex of each mesh and
 * lightens every vertex within a radius of it. Other scripts reach it through the static instance,
 * and the car's own collisions with layer 11 objects also paint it.
 */
using UnityEngine;

public class CarPainter : MonoBehaviour {
	
	/// <summary>
	/// Set in Start, so it stays null to other scripts until this object's Start has run.
	/// </summary>
	public static CarPainter instance;

    public MeshFilter car;
    public MeshFilter carGlass;
	
	void Start () 
	{
		instance = this;
	}
	
	void Awake () 
	{
		// Awake runs before Start, so both meshes are black before any paint call can arrive
		// through instance.
		ResetCarColor();
    }

    private void ResetCarColor()
    {             
        // mesh.colors returns a copy, so the edited array must be assigned back before the change
        // shows.
        Color[] carColors = car.mesh.colors;

        for (int i = 0; i < carColors.Length; i++)
        {
            carColors[i] =  Color.black ;
        }

        car.mesh.colors = carColors;

        carColors = carGlass.mesh.colors;

        for (int i = 0; i < carColors.Length; i++)
        {
            carColors[i] = Color.black;
        }

        carGlass.mesh.colors = carColors;
    }
	
	public void TrashCarColor()
	{
		Color[] carColors = car.mesh.colors;
		
		for (int i = 0; i < carColors.Length; i++)
		{
			carColors[i] =  Color.white;
		}
		
		car.mesh.colors = carColors;
		
		carColors = carGlass.mesh.colors;
		
		for (int i = 0; i < carColors.Length; i++)
		{
			carColors[i] = Color.white;
		}
		
		carGlass.mesh.colors = carColors;
	}

    public void PaintVertexColorsWithParams(Vector3 _vertex, float _radius, float _blendPower)
    {
               
        Vector3 hitPoint = _vertex;
        // The centre is the nearest body vertex in this transform's local space, so a hit that
        // falls between vertices still paints around a real vertex.
        _vertex = NearestVertexTo(_vertex, true);
        Vector3[] carVertices = car.mesh.vertices;
        Color[] carColors = car.mesh.colors;

        for (int i = 0; i < carVertices.Length; i++)
        {
            Vector3 wp = carVertices[i];
            // Vertices are compared in the same local space as the snapped centre.
            wp = new Vector3(carVertices[i].x, carVertices[i].y, carVertices[i].z);
            float dist = (wp - _vertex).magnitude;

            if (dist > _radius)
            {
                continue;
            }

            // Example: with blend 0.5, a black vertex and a random brightness of 0.8 end up at 0.4
            // grey in RGB; repeated hits keep lightening it toward white.
            Color finalColor = Color.Lerp(carColors[i], Color.white * Random.Range(0.5f,1.0f), _blendPower);
            carColors[i] = finalColor;
        }

        car.mesh.colors = carColors;
		
		// The hit snaps to the nearest glass vertex as well.
		_vertex = NearestVertexTo(hitPoint, false);
		
		carVertices = carGlass.mesh.vertices;
        carColors = carGlass.mesh.colors;
		
		for (int i = 0; i < carVertices.Length; i++)
        {
            Vector3 wp = carVertices[i];
            wp = new Vector3(carVertices[i].x, carVertices[i].y, carVertices[i].z);
            float dist = (wp - _vertex).magnitude;

            // Glass uses twice the body radius.
            if (dist > _radius * 2.0f)
            {
                continue;
            }

            Color finalColor = Color.Lerp(carColors[i], Color.white * Random.Range(0.5f,1.0f), _blendPower);
            carColors[i] = finalColor;
        }
		
		carGlass.mesh.colors = carColors;
        
    }

    
    /// <summary>
    /// Converts the world point into this transform's local space and scans the chosen mesh for the
    /// vertex at the smallest squared distance; an empty mesh returns Vector3.zero.
    /// </summary>
    public Vector3 NearestVertexTo(Vector3 _point, bool isCar)
    {
        if (isCar == true)
        {
            // convert point to local space
            _point = transform.InverseTransformPoint(_point);

            // loop through each vertex to find the closest one
            float minDistanceSqr = Mathf.Infinity;
            Vector3 nearestVertex = Vector3.zero;
            foreach (Vector3 wv in car.mesh.vertices)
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
        else
        {
            // convert point to local space
            _point = transform.InverseTransformPoint(_point);
            // loop through each vertex to find the closest one
            float minDistanceSqr = Mathf.Infinity;
            Vector3 nearestVertex = Vector3.zero;
            foreach (Vector3 wv in carGlass.mesh.vertices)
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
    }
	
	void OnCollisionEnter(Collision _other)
	{
		// Objects on layer 11 that hit the car leave a small splatter, skipped on low-end
		// settings, and paint using FloorScript's ragdoll radius and blend.
		if(_other.gameObject.layer == 11)
		{
			if(!GameManager.instance.isLowEnd)
			{
				Instantiate(GameManager.instance.bloodSplatterSmall,_other.transform.position,_other.gameObject.transform.rotation);
			}

            instance.PaintVertexColorsWithParams(_other.transform.position, FloorScript.instance.bloodPaintRadiusRag, FloorScript.instance.bloodPaintBlendRag);
		}
	}
}
