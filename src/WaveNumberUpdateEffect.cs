/*
 * Stretches a UI graphic's mesh sideways each time Unity rebuilds it, through the IMeshModifier
 * hook.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaveNumberUpdateEffect : MonoBehaviour, IMeshModifier{
    [SerializeField]
    Vector3 vertPos1;
    [SerializeField]
    Vector3 vertPos2;
    [SerializeField]
    Vector3 vertPos3;
    List<UIVertex> vertexList = new List<UIVertex>();
    

    public void ModifyMesh(VertexHelper v) {
        // Fills the reused list with a flat triangle stream, three vertices per triangle.
        v.GetUIVertexStream(vertexList);
        List<int> indices = new List<int>();
        for (int i = 0; i < vertexList.Count; i++) {
            UIVertex curr = vertexList[i];
            // Moves x to one and a half times itself about the pivot, so x = 10 becomes 15 and x =
            // -4 becomes -6.
            curr.position += new Vector3(curr.position.x / 2f, 0f);
            vertexList[i] = curr;
            indices.Add(i);
        }
        v.Clear();
        // The vertices are already in triangle order, so indices 0, 1, 2 and so on rebuild the
        // same triangles.
        v.AddUIVertexStream(vertexList, indices);
    }

	public void ModifyMesh(Mesh m) {
        print("FUCK THIS I DONT UNDERSTAND IT");
    }

    public void Render() {
    }
}
