/*
 * Animates a mesh as an ocean surface and answers height queries against it. One of two setup
 * calls must run first: GetStart takes a mesh, a vertex array and a count, while sStart clones the
 * object's own mesh and finds the scene status object by name. Both install a private mesh copy on
 * the MeshFilter and set readyStart. doWave then rewrites the height of the first size vertices
 * from two sine waves using the scene status amplitude and sea level, and pushes the array back
 * into the mesh. The GetHeightofOcean overloads either fit a plane through nearby or given
 * vertices of that same array, or evaluate the wave formula directly without the mesh.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_test : MonoBehaviour
{
    public Transform[] testBall;

    public float rate;

    public float speed;

    private bool readyStart;

    public float intensity;

    public float am;

    private Mesh meshClone;

    /// <summary>
    /// Working vertex positions in the mesh's local space. doWave overwrites only y, so the
    /// mesh-based height queries follow the last doWave call.
    /// </summary>
    public Vector3[] verts;

    private Vector2[] uvs0;

    private Vector2[] uvs;

    /// <summary>
    /// Count of vertices that doWave and the nearest-vertex search walk. GetStart takes it from the
    /// caller, so it must not exceed verts.Length.
    /// </summary>
    private int size;

    /// <summary>
    /// Vertex indices that sStart sorts from largest x to smallest, with ties broken by larger z.
    /// </summary>
    public int[] order;

    public float testf;

    public float newDis;

    public Vector3 newVerts;

    /// <summary>
    /// Number of vertices sharing the largest x value, counted during sStart's first sorting pass;
    /// for an 11 by 11 grid it is 11.
    /// </summary>
    public int horiVerts;

    public int vertiVerts;

    /// <summary>
    /// Source of am, seaHeight and waveLength for every wave calculation here.
    /// </summary>
    private Ships_SceneStatus sceneStatus;

    /// <summary>
    /// When true, both mesh-based height queries return a zero vector.
    /// </summary>
    private bool stop;

    /// <summary>
    /// Defaults for serialized fields; Unity's serializer replaces them with saved inspector values
    /// after construction.
    /// </summary>
    public Ships_test()
    {
        rate = 10f;
        speed = 0.9f;
        intensity = 0.003f;
        am = 0.5f;
    }

    public virtual void GetStart(Ships_SceneStatus useStatus, Mesh clonedMesh, Vector3[] clonedVerts, int useSize)
    {
        meshClone = new Mesh();
        meshClone.name = clonedMesh.name + " i";
        meshClone.vertices = clonedMesh.vertices;
        meshClone.normals = clonedMesh.normals;
        meshClone.triangles = clonedMesh.triangles;
        meshClone.tangents = clonedMesh.tangents;
        meshClone.uv = clonedMesh.uv;
        // The array reference is kept, not copied, so doWave's writes also land in the caller's
        // array.
        verts = clonedVerts;
        size = useSize;
        ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = meshClone;
        sceneStatus = useStatus;
        readyStart = true;
    }

    public virtual void sStart()
    {
        sceneStatus = (Ships_SceneStatus)GameObject.Find("sceneStatus").GetComponent(typeof(Ships_SceneStatus));
        meshClone = new Mesh();
        Mesh sourceMesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
        meshClone.name = sourceMesh.name + " Good";
        meshClone.vertices = sourceMesh.vertices;
        meshClone.normals = sourceMesh.normals;
        meshClone.triangles = sourceMesh.triangles;
        meshClone.tangents = sourceMesh.tangents;
        meshClone.uv = sourceMesh.uv;
        // Mesh.vertices returns a fresh array, so verts stays separate from both meshes until
        // doWave assigns it back.
        verts = sourceMesh.vertices;
        size = verts.Length;
        order = new int[size];
        bool[] used = new bool[size];
        // Selection pass: each slot takes the unused vertex with the largest x, and among equal x
        // the largest z, at a cost of size squared comparisons.
        for (int slot = 0; slot < size; slot++)
        {
            Vector3 best = new Vector3(-1E+08f, 100f, -1E+08f);
            for (int v = 0; v < size; v++)
            {
                if (!used[v])
                {
                    if (verts[v].x >= best.x)
                    {
                        if (verts[v].x > best.x)
                        {
                            // A strictly larger x starts a new column, so the z tie-break restarts
                            // and, on the first pass, the column count resets.
                            best.z = -1E+08f;
                            if (slot == 0)
                            {
                                horiVerts = 0;
                            }
                        }
                        best.x = verts[v].x;
                        if (slot == 0)
                        {
                            // Only exact float equality with the current largest x adds to the
                            // count.
                            horiVerts++;
                        }
                        // best.x was already raised, so a vertex with equal x but lower z leaves
                        // best's z and the chosen index unchanged.
                        if (verts[v].z > best.z)
                        {
                            order[slot] = v;
                            best = verts[v];
                        }
                    }
                }
            }
            used[order[slot]] = true;
        }
        // Assumes a regular grid: 121 vertices with 11 per column give 11 rows. horiVerts is at
        // least 1 only when the mesh has a vertex.
        vertiVerts = size / horiVerts;
        ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = meshClone;
        readyStart = true;
    }

    public virtual void doWave(float timeScaleX, float timeScaleZ, float scaleFoctor)
    {
        // Nothing can be animated until a setup call has installed the mesh copy and vertex array.
        if (!readyStart)
        {
            return;
        }
        for (int i = 0; i < size; i++)
        {
            Vector3 worldPos = verts[i];
            // Only the object's position is added, so its rotation and scale do not affect the
            // phase.
            worldPos += transform.position;
            float phaseX = timeScaleX;
            float phaseZ = timeScaleZ;
            phaseX += worldPos.x * scaleFoctor;
            phaseZ += worldPos.z * scaleFoctor;
            // phaseX / 5 * 360 * Deg2Rad converts to radians with a period of 5 units: phaseX of
            // 1.25 gives a quarter turn. Two sines averaged keep the height within seaHeight plus
            // or minus am.
            verts[i].y = (Mathf.Sin(phaseX / 5f * 360f * Mathf.Deg2Rad) + Mathf.Sin(phaseZ / 5f * 360f * Mathf.Deg2Rad)) * 0.5f * sceneStatus.am + sceneStatus.seaHeight;
        }
        meshClone.vertices = verts;
    }

    public virtual Vector4 GetHeightofOcean(Vector2 pointIn)
    {
        Vector4 result;
        if (!stop)
        {
            Vector3 local = new Vector3(pointIn.x, 0f, pointIn.y);
            // Converts the world x and z, taken at world y 0, into the mesh's local space, where
            // verts lives.
            local = transform.InverseTransformPoint(local);
            newVerts = local;
            // Four candidate slots, nearest first, start at a large sentinel distance.
            float[] nearDist = new float[]
            {
                100000f,
                100000f,
                100000f,
                100000f
            };
            int[] near = new int[4];
            for (int i = 0; i < size; i++)
            {
                float dist = Vector2.Distance(new Vector2(local.x, local.z), new Vector2(verts[i].x, verts[i].z));
                // A closer vertex pushes earlier entries down one slot, but each shift happens
                // only while the stored distances are strictly increasing. With the equal
                // sentinels, the first hits overwrite slot 0 without shifting. A distance exactly
                // equal to a stored one matches no branch and is dropped.
                if (dist < nearDist[0])
                {
                    if (nearDist[0] < nearDist[1])
                    {
                        if (nearDist[1] < nearDist[2])
                        {
                            if (nearDist[2] < nearDist[3])
                            {
                                near[3] = near[2];
                                nearDist[3] = nearDist[2];
                            }
                            near[2] = near[1];
                            nearDist[2] = nearDist[1];
                        }
                        near[1] = near[0];
                        nearDist[1] = nearDist[0];
                    }
                    near[0] = i;
                    nearDist[0] = dist;
                }
                else
                {
                    if (dist > nearDist[0] && dist < nearDist[1])
                    {
                        if (nearDist[1] < nearDist[2])
                        {
                            if (nearDist[2] < nearDist[3])
                            {
                                near[3] = near[2];
                                nearDist[3] = nearDist[2];
                            }
                            near[2] = near[1];
                            nearDist[2] = nearDist[1];
                        }
                        near[1] = i;
                        nearDist[1] = dist;
                    }
                    else
                    {
                        if (dist > nearDist[0] && dist > nearDist[1] && dist < nearDist[2])
                        {
                            if (nearDist[2] < nearDist[3])
                            {
                                near[3] = near[2];
                                nearDist[3] = nearDist[2];
                            }
                            near[2] = i;
                            nearDist[2] = dist;
                        }
                        else
                        {
                            if (dist > nearDist[0] && dist > nearDist[1] && dist > nearDist[2] && dist < nearDist[3])
                            {
                                near[3] = i;
                                nearDist[3] = dist;
                            }
                        }
                    }
                }
            }
            // Plane normal from the three nearest vertices. A y of zero means they are collinear
            // or the plane is vertical, so the fourth vertex is tried next.
            Vector3 normal = Vector3.Cross(verts[near[0]] - verts[near[1]], verts[near[1]] - verts[near[2]]);
            if (normal.y == 0f)
            {
                normal = Vector3.Cross(verts[near[0]] - verts[near[1]], verts[near[0]] - verts[near[3]]);
                if (normal.y == 0f)
                {
                    // In this degenerate case, xyz carry the three vertex indices rather than a
                    // normal, and w is the nearest vertex's world height.
                    result = new Vector4(near[0], near[1], near[2], transform.TransformPoint(verts[near[0]]).y);
                    return result;
                }
            }
            // Example: with normal (1, 2, 0), first at (0, 1, 0) and the point at local x 2, y is
            // (0 - 2) / 2 + 1 = 0.
            Vector3 first = verts[near[0]];
            // Solves the plane equation n·(p - first) = 0 for y at the point's x and z, then converts
            // to world height.
            result = new Vector4(normal.x, normal.y, normal.z, transform.TransformPoint(local.x, (0f - normal.x * (local.x - first.x) - normal.z * (local.z - first.z)) / normal.y + first.y, local.z).y);
        }
        else
        {
            result = default(Vector4);
        }
        return result;
    }

    public virtual Vector4 GetHeightofOcean(int vert1, int vert2, int vert3, Vector2 pointIn)
    {
        Vector4 result;
        if (!stop)
        {
            Vector3 local = new Vector3(pointIn.x, 0f, pointIn.y);
            local = transform.InverseTransformPoint(local);
            // The sides are normalized before the cross product, so the returned normal's length
            // depends on the angle between them.
            Vector3 side1 = verts[vert1] - verts[vert2];
            side1.Normalize();
            Vector3 side2 = verts[vert1] - verts[vert3];
            side2.Normalize();
            Vector3 normal = Vector3.Cross(side1, side2);
            if (normal.y == 0f)
            {
                // A vertical or collinear triangle gives no height, so the result reports straight
                // up and vertex1's world height.
                result = new Vector4(0f, 1f, 0f, transform.TransformPoint(verts[vert1]).y);
            }
            else
            {
                Vector3 first = verts[vert1];
                // Same plane solve as the nearest-vertex overload, anchored at vertex1.
                result = new Vector4(normal.x, normal.y, normal.z, transform.TransformPoint(local.x, (0f - normal.x * (local.x - first.x) - normal.z * (local.z - first.z)) / normal.y + first.y, local.z).y);
            }
        }
        else
        {
            result = default(Vector4);
        }
        return result;
    }

    /// <summary>
    /// Analytic height from scene wave settings alone, with no mesh lookup; planeUnit is not read.
    /// </summary>
    public virtual float GetHeightofOcean(Vector3 point, float timeScale, float planeUnit)
    {
        float phaseX = timeScale;
        // Dividing by waveLength and multiplying by 5 makes one waveLength span the full 5-unit
        // period: with waveLength 10, an x of 10 adds 5, one whole cycle. This matches doWave when
        // its scaleFoctor is 5 / waveLength and both time scales equal timeScale.
        phaseX += point.x / sceneStatus.waveLength * 5f;
        // z enters the second sine the same way. point is used as world coordinates with no
        // transform applied.
        return (Mathf.Sin(phaseX / 5f * 360f * Mathf.Deg2Rad) + Mathf.Sin((timeScale + point.z / sceneStatus.waveLength * 5f) / 5f * 360f * Mathf.Deg2Rad)) * 0.5f * sceneStatus.am + sceneStatus.seaHeight;
    }
}
