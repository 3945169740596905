using UnityEngine;

/// <summary>
/// Spring-damper simulation over the vertices of this object's mesh; touches add velocity to
/// vertices and every frame pulls them back toward the original shape.
/// </summary>
public class SlimeDeformer : MonoBehaviour
{
    private Mesh deformingMesh; //mesh to deform
    private Vector3[] originalVertices; //vertices of original mesh
    private Vector3[] displacedVertices; //new vertices after collision
    private Vector3[] vertexVelocity;
    private Vector3 pointToVertex;

    public SurfaceType surfaceType;

    [Header("WaveSettings")] public float waveScale;
    public float speed;
    public float frequency;

    //Tweakable
    public float uniformScale = 1f;

    public float springForce = 10;
    public float damping = 5;

    //Setting up
    void Start()
    {
        //deform mesh
        deformingMesh = GetComponent<MeshFilter>().mesh;
        // A copy of the vertices at start; this is the rest shape every vertex springs back to.
        originalVertices = deformingMesh.vertices;
        displacedVertices = new Vector3[originalVertices.Length];

        //init velocity    
        vertexVelocity = new Vector3[originalVertices.Length];

        //start displaced mesh equal to original mesh
        for (int i = 0; i < originalVertices.Length; i++)
        {
            displacedVertices[i] = originalVertices[i];
        }
    }

    ////##########################################################
    ////-###############( SLIME DEFOMER SYSTEM )################-
    void Update()
    {
        // These are two separate arrays from Start, so this reference check is always true and
        // every frame recomputes all vertices.
        if (originalVertices != displacedVertices)
        {
            for (int i = 0; i < displacedVertices.Length; i++)
            {
                UpdateVertex(i);
            }

            //Update deformingMesh
            deformingMesh.vertices = displacedVertices;
            // Normals must follow the moved vertices or lighting keeps showing the undented
            // surface.
            deformingMesh.RecalculateNormals();
        }
    }

    void UpdateVertex(int i)
    {
        Vector3 velocity = vertexVelocity[i];
        //calculate how far vertex is from original shape
        Vector3 displacement = displacedVertices[i] - originalVertices[i];
        // Dividing by uniformScale on the position update below cancels this factor, so with
        // uniformScale 2 the spring sees double the offset and the vertex moves half as far per
        // unit of velocity.
        displacement *= uniformScale;
        //scale this displacement by the stiffness (spring force) and make it go in the opposite direction
        velocity -= displacement * springForce * Time.deltaTime;
        //reduce velocity based on the falloff or damping factor
        velocity *= 1f - Mathf.Clamp(damping * Time.deltaTime, 0, 1f);
        // Velocity is stored per vertex so the wobble carries across frames after the touch ends.
        vertexVelocity[i] = velocity;
        displacedVertices[i] += velocity * (Time.deltaTime / uniformScale);
    }

    /// <summary>
    /// The point is in world space; it is turned into local space because the vertex arrays are
    /// local.
    /// </summary>
    public void AddDeformingForce(Vector3 point, float force)
    {
        point = transform.InverseTransformPoint(point);

        for (int i = 0; i < displacedVertices.Length; i++)
        {
            switch (surfaceType)
            {
                case SurfaceType.Extrusion: //Force pushes the slime to the opposite direction in which each vertex is, making a sense of inverse extrusion/compression
                    AddForceToVertex(i, point, force);
                    break;
                case SurfaceType.Retraction: //Force pushes the slime in the same direction in which is each vertex, making a sense of extrusion/stretch
                    DragVertex(i, point, force);
                    break;
                case SurfaceType.Ripple: //The wholesome soft wave surface deformation
                    WaveEffect(i, point, force);
                    break;
            }
        }
    }
    
    /// <summary>
    /// The force argument is ignored here; the wave height comes only from waveScale, speed and
    /// frequency.
    /// </summary>
    private void WaveEffect(int i, Vector3 point, float force) //added force is not used, but if you want to add "retraction surface, just reuse the force"
    {
        pointToVertex = displacedVertices[i] - point;
        pointToVertex *= uniformScale;
        // Squared horizontal distance with x and z scaled by 0.35; y is left out so the ripple
        // spreads across the surface only.
        float distance = Mathf.Pow(pointToVertex.x * 0.35f, 2) + Mathf.Pow(pointToVertex.z * 0.35f, 2);
        // The distance term is clamped to at most 0.001, so the phase barely changes with distance
        // and the sine is driven almost wholly by time.
        float WaveHeight = waveScale * Mathf.Sin(-Time.time * speed + Mathf.Clamp(distance, 0, 0.001f) *  frequency * 2f);
        vertexVelocity[i].x -= pointToVertex.normalized.x * WaveHeight;
        vertexVelocity[i].z -= pointToVertex.normalized.z * WaveHeight;
    }

    private void DragVertex(int i, Vector3 point, float force)
    {
        pointToVertex = displacedVertices[i] - point;
        // Force falls off with the squared distance plus one, so a vertex under the finger gets
        // the full force rather than an infinite one; at distance 1 it gets half.
        float attenuatedForce = force / (1f + pointToVertex.sqrMagnitude);
        float velocity = attenuatedForce * Time.deltaTime;
        // Subtracting pulls vertices toward the touch point, the opposite of AddForceToVertex.
        vertexVelocity[i] -= pointToVertex.normalized * velocity; //multiply by force and the inverse-square law
    }

    private void AddForceToVertex(int i, Vector3 point, float force)
    {
        pointToVertex = displacedVertices[i] - point;
        pointToVertex *= uniformScale;
        float attenuatedForce = force / (1f + pointToVertex.sqrMagnitude);
        float velocity = attenuatedForce * Time.deltaTime;
        // Adding pushes vertices away from the touch point, which reads as a dent.
        vertexVelocity[i] += pointToVertex.normalized * velocity; //multiply by force and the inverse-square law
    }
}
