using UnityEngine;

public class physics_push : MonoBehaviour
{

    [SerializeField]
    private float force_magnitude;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Pushes any rigidbody the character controller runs into, away from this object.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;

        if (body != null)
        {

            Vector3 force_dir = hit.gameObject.transform.position - transform.position;
            force_dir.Normalize();

            // An impulse applied at the contact point, so an off-centre hit can also make the body
            // spin.
            body.AddForceAtPosition(force_dir * force_magnitude, hit.point, ForceMode.Impulse);

        }


    }
}
