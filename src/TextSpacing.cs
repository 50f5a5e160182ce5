/*
 * Widens the gaps between characters by moving each glyph's quad right by _textSpacing times its
 * index. The first glyph never moves.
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

        List<UIVertex> vertexs = new List<UIVertex>();
        vh.GetUIVertexStream(vertexs);

        int count = vh.currentIndexCount;

        // The stream holds six vertices per quad and the helper stores four, so i/6 is the glyph
        // index.
        for (int i = 6; i < count; i++)
        {
            UIVertex v = vertexs[i];
            v.position += new Vector3(_textSpacing * (i / 6), 0, 0);
            vertexs[i] = v;

            // Stream slots 0 to 2 map to stored vertices 0 to 2, and slot 4 maps to stored vertex
            // 3. For example, i=10 belongs to glyph 1 and writes vertex 7.
            if (i % 6 <= 2)
            {
                vh.SetUIVertex(v, i / 6 * 4 + i % 6);
            }

            if (i % 6 == 4)
            {
                vh.SetUIVertex(v, i / 6 * 4 + i % 6 - 1);
            }
        }
    }
}
