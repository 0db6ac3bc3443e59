/*
 * Mesh effect that adds extra horizontal spacing between UGUI text characters. It shifts every
 * vertex of character n right by _textSpacing × n, so the first character stays in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        // The vertex stream holds 6 entries per character (two triangles), while the VertexHelper
        // stores 4 vertices per quad.
        int count = vh.currentIndexCount;
        UIVertex vertex;
        for (int i = 6; i < count; i++)
        {
            vertex = vertexList[i];
            vertex.position += new Vector3(_textSpacing * (i / 6), 0, 0);
            vertexList[i] = vertex;
            // Stream entries 0 to 2 are quad vertices 0 to 2, and entry 4 is vertex 3. Entries 3
            // and 5 repeat vertices 2 and 0. Example: i = 10 is character 1, entry 4, so it writes
            // vertex 1*4+3 = 7.
            if (i % 6 <= 2)
                vh.SetUIVertex(vertex, (i / 6) * 4 + i % 6);
            if (i % 6 == 4)
                vh.SetUIVertex(vertex, (i / 6) * 4 + i % 6 - 1);
        }
    }
}
