/*
 * Makes a LineRenderer tentacle wobble. It hangs in a straight line, and every vertex except the
 * first drifts toward random targets. OnEnable builds three lists of vertex positions: current,
 * rest and aim. VertexMove picks new aims every half second, and Update eases the current
 * positions toward them each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game/AI/Virus4 Tentacle")]
public class Virus4Tentacle : MonoBehaviour
{
    public int vertexNum = 4;
    public double vertexLength = 4;
    public double maxDistance = 3;
    private LineRenderer tentacle;
    private List<Vector3> verPosList = new List<Vector3>();
    private List<Vector3> verPosBaseList = new List<Vector3>();
    private List<Vector3> verPosAimList = new List<Vector3>();
    public double preAimTime;

    public virtual void OnEnable()
    {
        tentacle = (LineRenderer)GetComponentInChildren(typeof(LineRenderer));
        tentacle.SetVertexCount(vertexNum);
        verPosList.Clear();
        verPosBaseList.Clear();
        verPosAimList.Clear();
        for(int i = 0; i < vertexNum; i++)
        {
            // Vertices hang straight down along -Y, vertexLength apart. With the defaults they sit
            // at 0, -4, -8 and -12.
            Vector3 pos = new Vector3(0, (float)(-i * vertexLength), 0);
            verPosList.Add(pos);
            verPosBaseList.Add(pos);
            verPosAimList.Add(pos);
            tentacle.SetPosition(i, pos);
        }

        preAimTime = Time.time;
        StartCoroutine("VertexMove");
    }

    public virtual void OnDisable()
    {
        StopAllCoroutines();
    }

    public virtual  IEnumerator VertexMove()
    {
        while(true)
        {
            // Vertex 0 is skipped so the tentacle's root stays fixed. Each aim lies within
            // maxDistance of its rest position, not of its current position, so the wobble cannot
            // drift away.
            for(int i = 1; i < vertexNum; i++)
            {
                Vector3 ap = (float)maxDistance * Random.insideUnitSphere + verPosBaseList[i];
                verPosAimList[i] = ap;
            }

            preAimTime = Time.time;
            yield return new WaitForSeconds(0.5f);
        }
    }

    public virtual void Update()
    {
        for(int i = 1; i < vertexNum; i++)
        {
            // Moving 0.5 × deltaTime of the remaining gap each frame (about 0.8% at 60 fps) gives
            // a smooth ease-out. The aims change every 0.5 s, so vertices seldom reach them and
            // keep moving.
            Vector3 currentPos = Vector3.Lerp(verPosList[i], verPosAimList[i], 0.5f * Time.deltaTime);
            verPosList[i] = currentPos;
            tentacle.SetPosition(i, currentPos);
        }
    }
}
