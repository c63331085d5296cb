// sign3.xnb was made with: cd Content/SignImporter && dotnet build -c Release && DOTNET_ROLL_FORWARD=Major dotnet mgcb /reference:bin/Release/net8.0/SignImporter.dll /platform:DesktopGL /outputDir:../meshes /intermediateDir:obj/mgcb /importer:SignImporter /processor:ModelProcessor /build:sign3.quad
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace SignImporter
{
    /// <summary>
    /// Placeholder for the title sign model (001 loads "meshes\sign3"): one quad facing the camera,
    /// built in code, since the content tool's model importers do not load on Arm.
    /// </summary>
    [ContentImporter(".quad", DisplayName = "Sign quad importer", DefaultProcessor = "ModelProcessor")]
    public class SignImporter : ContentImporter<NodeContent>
    {
        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            MeshBuilder builder = MeshBuilder.StartMesh("sign3");
            builder.SetMaterial(new BasicMaterialContent { DiffuseColor = new Vector3(0.86f, 0.78f, 0.63f) });
            int normal = builder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal(0));

            // 10 x 6 units around the origin in the XY plane, clockwise as seen from +Z (the camera).
            int[] corners = {
                builder.CreatePosition(-5f, 3f, 0f), builder.CreatePosition(5f, 3f, 0f),
                builder.CreatePosition(5f, -3f, 0f), builder.CreatePosition(-5f, -3f, 0f) };
            foreach (int i in new[] { 0, 1, 2, 0, 2, 3 })
            {
                builder.SetVertexChannelData(normal, Vector3.UnitZ);
                builder.AddTriangleVertex(corners[i]);
            }
            return builder.FinishMesh();
        }
    }
}
