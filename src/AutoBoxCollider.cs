/*
 * At startup, swaps the object's 3D Rigidbody and BoxCollider for 2D equivalents, keeping the
 * collider's x/y center and size and a frozen Z rotation, then removes itself.
 */
using UnityEngine;

public class AutoBoxCollider : MonoBehaviour 
{
	void Start()
	{
		Rigidbody rb = GetComponent<Rigidbody>();
		
        // Read before the Rigidbody is destroyed below.
        bool hasZRotationLock = rb != null && (rb.constraints & RigidbodyConstraints.FreezeRotationZ) > 0;

        // Removed immediately so the 2D components are added after it is gone.
        if(rb != null)
            DestroyImmediate(rb);
		
		BoxCollider box = GetComponent<BoxCollider>();
		BoxCollider2D box2 = GetComponent<BoxCollider2D>();
		
		if(box != null && box2 == null)
		{
            Vector3 center = box.center;
			Vector3 size = box.size;
			
			DestroyImmediate(box);
			
			box2 = gameObject.AddComponent<BoxCollider2D>();
			// Z components are dropped.
			box2.center = new Vector2(center.x, center.y);
			box2.size = new Vector2(size.x, size.y);
		}
		else if(box2 == null)
			box2 = gameObject.AddComponent<BoxCollider2D>();
		
		Rigidbody2D rb2 = GetComponent<Rigidbody2D>();
		
		if(rb2 == null)
			rb2 = gameObject.AddComponent<Rigidbody2D>();

        if (hasZRotationLock)
            rb2.fixedAngle = true;
		
		Destroy(this);
	}
}
