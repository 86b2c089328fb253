using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Job 24 (a paving area drawn by hand) and the paving rules it rests on, run in this process on the Unity stand-in.</summary>
    public class PavingRules
    {
        // A hand-drawn area as the scene makes it: the DM prefab, 2 x 1 m, under a main camera, started.
        static DMGenerator Area()
        {
            EngineHost.Reset();
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var dm = Object.Instantiate(Resources.Load<GameObject>("DM")).GetComponent<DMGenerator>();
            EngineHost.Frame();
            dm.Init(DMGenerator.AreaType.Plane, new Vector2(2, 1));
            return dm;
        }

        static Vector3 Corner(DMGenerator dm) { return dm.transform.Find("Plane").GetComponent<MeshFilter>().sharedMesh.vertices[0]; }

        [Fact]
        public void Job24_DraggingACornerResizesTheDrawnAreaKeepingItsAspect()
        {
            DMGenerator dm = Area();
            dm.OnDragTopRightCorner(new Vector2(-0.03f, 0.04f));
            Assert.Equal(2.1f, dm.GetInnerSize().x, 4);
            Assert.Equal(1.05f, dm.GetInnerSize().y, 4);
            Assert.Equal(1.05f, Corner(dm).x, 4);
            Assert.Equal(-0.05f, dm.transform.position.x, 4);
            Assert.Equal(0.025f, dm.transform.position.y, 4);
        }

        [Fact]
        public void ACornerDraggedPastTheOppositeEdgesLeavesTheSmallestArea()
        {
            DMGenerator dm = Area();
            dm.OnDragTopRightCorner(new Vector2(3, 4));
            Assert.Equal(0.05f, dm.GetInnerSize().x, 4);
            Assert.Equal(0.05f, dm.GetInnerSize().y, 4);
        }

        // The main tiling QD gives a 600 x 300 mm tile, turned by the given angle, on a surface.
        static Vector2 Tiling(Transform surface, float rotation = 0)
        {
            var mat = new Material((Shader)null);
            var tile = new com.sytelor.TextureInfo { Texture = new Texture2D(4, 4), Size = new Vector2(600, 300), Rotation = rotation };
            com.sytelor.PavingFactory.QD(mat, null, null, tile, null, null, null, surface);
            return mat.mainTextureScale;
        }

        [Fact]
        public void ATileRepeatsEvery800mmOnASceneSurfaceAnd1000mmOnADrawnAreaAndTurnsWithItsRotation()
        {
            Transform floor = new GameObject("Floor").transform;
            floor.SetParent(new GameObject("Room").transform);
            Assert.Equal(new Vector2(800f / 600, 800f / 300), Tiling(floor));
            Assert.Equal(new Vector2(800f / 300, 800f / 600), Tiling(floor, 90));
            Assert.Equal(new Vector2(1000f / 600, 1000f / 300), Tiling(Area().transform.Find("Plane")));
        }
    }
}
