/*
 * Recolors UI mesh vertices with a two-color gradient along the vertical or horizontal axis. The
 * gradient is scaled to the mesh's own bounds and shifted by Offset.
 */
namespace UnityEngine.UI
{
    /// Simple Gradient
    /// 
    /// For use on Text objects. Attach this to any Text game object to make the text 
    /// color be a gradient of the specified colors.
    /// 
    /// The color is determined by multiplying two colors together: the color
    /// specified by the text, and the gradient color. Therefore, you should set
    /// the Text objects color to white to see the gradient at full force.
    /// 

    [UnityEngine.AddComponentMenu("UI/Effects/Gradient")]
    public class Gradient : BaseMeshEffect
    {
        public enum Type
        {
            Vertical,
            Horizontal
        }

        [SerializeField]
        UnityEngine.Color32 StartColor = UnityEngine.Color.white;

        [SerializeField]
        UnityEngine.Color32 EndColor = UnityEngine.Color.black;

        [SerializeField]
        public Type GradientType = Type.Vertical;

        [SerializeField, Range(-1.5f, 1.5f)]
        public float Offset = 0f;

        public override void ModifyMesh(VertexHelper helper)
        {            
            // Skips inactive components and empty meshes, because the bounds scan reads vertex 0.
            if (!IsActive() || helper.currentVertCount == 0)
            {            
                return;
            }          

            UIVertex vertex = new UIVertex();

            var vertexList = new System.Collections.Generic.List<UIVertex>();
            helper.GetUIVertexStream(vertexList);            
            int count = vertexList.Count;
            switch (GradientType)
            {
                case Type.Vertical:
                    // The bounds start from vertex 0, and the scan covers the rest of the triangle
                    // stream.
                    float topY = vertexList[0].position.y;
                    float bottomY = vertexList[0].position.y;

                    float y = 0;
                    for (int i = count - 1; i >= 1; --i)
                    {
                        y = vertexList[i].position.y;
                        if (y > topY)
                        {
                            topY = y;
                        }
                        else if (y < bottomY)
                        {
                            bottomY = y;
                        }
                    }

                    float inverseHeight = 1f / (topY - bottomY);



                    vertex = new UIVertex();
                    for (int i = 0; i < helper.currentVertCount; ++i)
                    {
                        helper.PopulateUIVertex(ref vertex, i);
                        // Example: height 100, a vertex 50 above the bottom and Offset 0.2 give t
                        // = 0.5 - 0.2 = 0.3, which is 30% toward StartColor. Color32.Lerp clamps
                        // t, so the bottom is EndColor and the top StartColor, and a positive
                        // Offset widens the EndColor side.
                        vertex.color = Color32.Lerp(EndColor, StartColor, (vertex.position.y - bottomY) * inverseHeight - Offset);
                        helper.SetUIVertex(vertex, i);
                    }
                    break;
                case Type.Horizontal:


                    float leftX = vertexList[0].position.x;
                    float rightX = vertexList[0].position.x;

                    float x = 0f;
                    for (int i = count - 1; i >= 1; --i)
                    {
                        x = vertexList[i].position.x;
                        if (x > rightX)
                        {
                            rightX = x;
                        }
                        else if (x < leftX)
                        {
                            leftX = x;
                        }
                    }

                    float inverseWidth = 1f / (rightX - leftX);



                    vertex = new UIVertex();
                    for (int i = 0; i < helper.currentVertCount; ++i)
                    {
                        helper.PopulateUIVertex(ref vertex, i);
                        // Same blend along x: the left edge gets EndColor and the right edge
                        // StartColor.
                        vertex.color = Color32.Lerp(EndColor, StartColor, (vertex.position.x - leftX) * inverseWidth - Offset);
                        helper.SetUIVertex(vertex, i);
                    }
                    break;
            }


        }
    }
}
