/*
 * Round-trips lightmap data through LightmapHelper. A root with two child renderers is first saved
 * to a text file under Assets/Resources/LightmapHelper. A fresh root is then loaded with far and
 * near texture arrays while the scene already holds one lightmap. The checks are that a far
 * texture already in LightmapSettings is reused rather than added twice, and that new textures are
 * appended. Each renderer's index must also be remapped to its new slot while its scale-offset is
 * kept.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LightmapTests
{
    static readonly Vector4 first = new Vector4(0.5f, 0.25f, 0.125f, 0.75f), second = new Vector4(1, 0.5f, 0, 0.5f);

    /// <summary>
    /// Only when save is true do the children get lightmap indices 0 and 1 and the two
    /// scale-offsets. A loading root leaves them unset, so any values it ends up with can only come
    /// from the saved file.
    /// </summary>
    static GameObject Lightmapped(bool save, Texture2D[] far, Texture2D[] near)
    {
        GameObject root = new GameObject("Lightmapped");
        LightmapHelper helper = root.AddComponent<LightmapHelper>();
        helper.fileName = "arena";
        helper.saveData = save;
        helper.lightmapFar = far;
        helper.lightmapNear = near;
        for (int i = 0; i < 2; i++)
        {
            GameObject child = new GameObject("Part" + i);
            child.transform.parent = root.transform;
            Renderer renderer = child.AddComponent<Renderer>();
            if (!save) continue;
            renderer.lightmapIndex = i;
            renderer.lightmapScaleOffset = i == 0 ? first : second;
        }
        return root;
    }

    [Fact]
    public void SavedLightmapsLoadBackReusingTheSceneOnesAndRemappingIndices()
    {
        string home = Directory.GetCurrentDirectory();
        // A random temporary directory becomes the working directory so the relative save path
        // lands there. The finally block restores the old directory and deletes this one even when
        // an assertion fails.
        string dir = Path.Combine(Path.GetTempPath(), "lightmaps-" + Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(dir, "Assets", "Resources", "LightmapHelper"));
        Directory.SetCurrentDirectory(dir);
        try
        {
            Game.Start();
            Host.Lay(() => Lightmapped(true, new Texture2D[0], new Texture2D[0]));
            string[] lines = File.ReadAllLines("Assets/Resources/LightmapHelper/arena.txt");
            Assert.Equal(12, lines.Length);
            Assert.Equal(new[] { "1", "1" }, new[] { lines[6], lines[7] });

            Texture2D shared = new Texture2D(), added = new Texture2D(), addedNear = new Texture2D();
            LightmapData existing = new LightmapData { lightmapFar = shared };
            LightmapSettings.lightmaps = new[] { existing };
            GameObject loaded = null;
            // Saved index 0 pairs with far[0], a new texture, and index 1 pairs with far[1], the
            // shared one. So index 0 moves to the appended slot 1, and index 1 moves to the
            // existing slot 0.
            Host.Lay(() => loaded = Lightmapped(false, new[] { added, shared }, new[] { addedNear }));
            Assert.Equal(2, LightmapSettings.lightmaps.Length);
            Assert.Same(existing, LightmapSettings.lightmaps[0]);
            Assert.Same(added, LightmapSettings.lightmaps[1].lightmapFar);
            Assert.Same(addedNear, LightmapSettings.lightmaps[1].lightmapNear);
            Renderer part0 = loaded.transform.GetChild(0).GetComponent<Renderer>();
            Renderer part1 = loaded.transform.GetChild(1).GetComponent<Renderer>();
            Assert.Equal(1, part0.lightmapIndex);
            Assert.Equal(first, part0.lightmapScaleOffset);
            Assert.Equal(0, part1.lightmapIndex);
            Assert.Equal(second, part1.lightmapScaleOffset);
            Assert.Empty(Host.errors);
        }
        finally
        {
            Directory.SetCurrentDirectory(home);
            Directory.Delete(dir, true);
        }
    }
}
