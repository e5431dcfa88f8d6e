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

    public Vector3[] verts;

    private Vector2[] uvs0;

    private Vector2[] uvs;

    private int size;

    public int[] order;

    public float testf;

    public float newDis;

    public Vector3 newVerts;

    public int horiVerts;

    public int vertiVerts;

    private Ships_SceneStatus sceneStatus;

    private bool stop;

    public Ships_test()
    {
        rate = 10f;
        speed = 0.9f;
        intensity = 0.003f;
        am = 0.5f;
    }

    /// <summary>
    /// Shares clonedVerts with the caller, so doWave writes into the caller's array; order,
    /// horiVerts and vertiVerts are not set here.
    /// </summary>
    public virtual void GetStart(Ships_SceneStatus useStatus, Mesh clonedMesh, Vector3[] clonedVerts, int useSize)
    {
        meshClone = new Mesh();
        meshClone.name = clonedMesh.name + " i";
        meshClone.vertices = clonedMesh.vertices;
        meshClone.normals = clonedMesh.normals;
        meshClone.triangles = clonedMesh.triangles;
        meshClone.tangents = clonedMesh.tangents;
        meshClone.uv = clonedMesh.uv;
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
        verts = sourceMesh.vertices;
        size = verts.Length;
        order = new int[size];
        bool[] array = new bool[size];
        for (int num = 0; num < size; num++)
        {
            // Sentinel start: x and z at -1E+08 so any real vertex beats it; order fills with
            // vertices sorted by largest x first, then largest z within that x.
            Vector3 vector3 = new Vector3(-1E+08f, 100f, -1E+08f);
            for (int num2 = 0; num2 < size; num2++)
            {
                if (!array[num2])
                {
                    if (verts[num2].x >= vector3.x)
                    {
                        // A strictly larger x starts a new column, so the best z is reset; on the
                        // first pass horiVerts is restarted so it counts only vertices at the
                        // final maximum x.
                        if (verts[num2].x > vector3.x)
                        {
                            vector3.z = -1E+08f;
                            if (num == 0)
                            {
                                horiVerts = 0;
                            }
                        }
                        vector3.x = verts[num2].x;
                        if (num == 0)
                        {
                            // On the first pass this counts vertices sharing the largest x, which
                            // is taken as the row width; for a 10 by 20 grid it ends at the column
                            // length.
                            horiVerts++;
                        }
                        if (verts[num2].z > vector3.z)
                        {
                            order[num] = num2;
                            vector3 = verts[num2];
                        }
                    }
                }
            }
            // Marks the chosen vertex so later passes skip it; each pass is a full scan, so this
            // ordering costs size squared comparisons.
            array[order[num]] = true;
        }
        // Assumes a full rectangular grid; horiVerts of zero, from an empty mesh, would throw
        // here.
        vertiVerts = size / horiVerts;
        ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = meshClone;
        readyStart = true;
    }

    public virtual void doWave(float timeScaleX, float timeScaleZ, float scaleFoctor)
    {
        if (!readyStart)
        {
            return;
        }
        for (int i = 0; i < size; i++)
        {
            Vector3 vector = verts[i];
            // World position is used for the phase so adjacent tiles with the same local vertices
            // line up in their waves.
            vector += transform.position;
            float num = timeScaleX;
            float num2 = timeScaleZ;
            num += vector.x * scaleFoctor;
            num2 += vector.z * scaleFoctor;
            // num / 5 * 360 * 0.017453292 converts to radians with a period of 5 units: num of
            // 1.25 gives a quarter turn. Two sines averaged keep the height within seaHeight plus
            // or minus am.
            verts[i].y = (Mathf.Sin(num / 5f * 360f * 0.017453292f) + Mathf.Sin(num2 / 5f * 360f * 0.017453292f)) * 0.5f * sceneStatus.am + sceneStatus.seaHeight;
        }
        // Reassigning the array pushes the new heights to the mesh; editing verts alone does not
        // change the drawn surface.
        meshClone.vertices = verts;
    }

    public virtual Vector4 GetHeightofOcean(Vector2 pointIn)
    {
        Vector4 result;
        if (!stop)
        {
            Vector3 vector = new Vector3(pointIn.x, 0f, pointIn.y);
            vector = transform.InverseTransformPoint(vector);
            newVerts = vector;
            // Four nearest vertices in local x-z, index 0 nearest; the large starting distances
            // let the first vertices fill the slots.
            float[] array = new float[]
            {
                100000f,
                100000f,
                100000f,
                100000f
            };
            int[] array2 = new int[4];
            for (int i = 0; i < size; i++)
            {
                float num = Vector2.Distance(new Vector2(vector.x, vector.z), new Vector2(verts[i].x, verts[i].z));
                if (num < array[0])
                {
                    if (array[0] < array[1])
                    {
                        if (array[1] < array[2])
                        {
                            if (array[2] < array[3])
                            {
                                array2[3] = array2[2];
                                array[3] = array[2];
                            }
                            array2[2] = array2[1];
                            array[2] = array[1];
                        }
                        array2[1] = array2[0];
                        array[1] = array[0];
                    }
                    array2[0] = i;
                    array[0] = num;
                }
                else
                {
                    // Distances equal to a held slot fall through every branch and are dropped.
                    if (num > array[0] && num < array[1])
                    {
                        if (array[1] < array[2])
                        {
                            if (array[2] < array[3])
                            {
                                array2[3] = array2[2];
                                array[3] = array[2];
                            }
                            array2[2] = array2[1];
                            array[2] = array[1];
                        }
                        array2[1] = i;
                        array[1] = num;
                    }
                    else
                    {
                        if (num > array[0] && num > array[1] && num < array[2])
                        {
                            if (array[2] < array[3])
                            {
                                array2[3] = array2[2];
                                array[3] = array[2];
                            }
                            array2[2] = i;
                            array[2] = num;
                        }
                        else
                        {
                            if (num > array[0] && num > array[1] && num > array[2] && num < array[3])
                            {
                                array2[3] = i;
                                array[3] = num;
                            }
                        }
                    }
                }
            }
            // Plane normal from the three nearest vertices; w becomes the height of that plane
            // under the point.
            Vector3 vector2 = Vector3.Cross(verts[array2[0]] - verts[array2[1]], verts[array2[1]] - verts[array2[2]]);
            // A zero y means the vertices are collinear in x-z, so the fourth nearest is tried
            // instead.
            if (vector2.y == 0f)
            {
                vector2 = Vector3.Cross(verts[array2[0]] - verts[array2[1]], verts[array2[0]] - verts[array2[3]]);
                if (vector2.y == 0f)
                {
                    // Degenerate case returns vertex indices, not a normal, in x, y and z, with
                    // the nearest vertex height in w.
                    Vector4 vector3 = new Vector4(array2[0], array2[1], array2[2], transform.TransformPoint(verts[array2[0]]).y);
                    result = vector3;
                    return result;
                }
            }
            Vector3 vector4 = verts[array2[0]];
            // Solves the plane equation n·(p - v0) = 0 for y at the point's x and z, then converts
            // to world height.
            Vector4 vector5 = new Vector4(vector2.x, vector2.y, vector2.z, transform.TransformPoint(vector.x, (0f - vector2.x * (vector.x - vector4.x) - vector2.z * (vector.z - vector4.z)) / vector2.y + vector4.y, vector.z).y);
            result = vector5;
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
            Vector3 vector = new Vector3(pointIn.x, 0f, pointIn.y);
            vector = transform.InverseTransformPoint(vector);
            // Normalizing does not change the normal's direction; for a vertical triangle a flat
            // up normal and the first vertex height are returned.
            Vector3 vector2 = verts[vert1] - verts[vert2];
            vector2.Normalize();
            Vector3 vector3 = verts[vert1] - verts[vert3];
            vector3.Normalize();
            Vector3 vector4 = Vector3.Cross(vector2, vector3);
            if (vector4.y == 0f)
            {
                Vector4 vector5 = new Vector4(0f, 1f, 0f, transform.TransformPoint(verts[vert1]).y);
                result = vector5;
            }
            else
            {
                Vector3 vector6 = verts[vert1];
                Vector4 vector7 = new Vector4(vector4.x, vector4.y, vector4.z, transform.TransformPoint(vector.x, (0f - vector4.x * (vector.x - vector6.x) - vector4.z * (vector.z - vector6.z)) / vector4.y + vector6.y, vector.z).y);
                result = vector7;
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
        float num = timeScale;
        num += point.x / sceneStatus.waveLength * 5f;
        return (Mathf.Sin(num / 5f * 360f * 0.017453292f) + Mathf.Sin((timeScale + point.z / sceneStatus.waveLength * 5f) / 5f * 360f * 0.017453292f)) * 0.5f * sceneStatus.am + sceneStatus.seaHeight;
    }
}
