/*
 * Tests for the demo scenes and a post-processing helper: the Benchmark03 spawner for both text
 * kinds, the Wheel scene's arrow-key spin feeding a material value, and MaterialFactory's
 * one-material-per-shader cache. Spawned clears the engine, sets the static spawn type, loads the
 * scene and runs one frame before collecting every component of the asked type from the scene.
 */
using System;
using System.Linq;
using Play;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

namespace Game.Tests
{
    public class DemoTests : GameTest
    {
        static T[] Spawned<T>(int type)
        {
            // Clearing first matters because the test calls Spawned twice. Without it, the second
            // load would sit on top of the first scene's objects.
            EngineHost.Clear();
            Scenes.BenchmarkSpawnType = type;
            Scenes.Load("Benchmark03");
            EngineHost.Frame();
            return EngineHost.SceneObjects().SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        [Fact]
        public void TheBenchmarkSpawnsTwelveTextsOfEitherKind()
        {
            try
            {
                TextMeshPro[] pro = Spawned<TextMeshPro>(0);
                Assert.Equal(12, pro.Length);
                // Converting to Color32 compares whole bytes, so float rounding in the colour
                // cannot fail the check for opaque yellow (255, 255, 0, 255).
                Assert.All(pro, t => Assert.True(t.text == "@" && t.fontSize == 96 && t.alignment == TextAlignmentOptions.Center
                    && ((Color32)t.color).Equals(new Color32(255, 255, 0, 255))));

                TextMesh[] mesh = Spawned<TextMesh>(1);
                Font font = Obj("Benchmark03").GetComponent<Benchmark03>().TheFont;
                Assert.Equal(12, mesh.Length);
                // Each spawned TextMesh must use the scene's font, and its renderer's shared
                // material must be that font's own material.
                Assert.All(mesh, t => Assert.True(t.text == "@" && t.font == font && t.GetComponent<Renderer>().sharedMaterial == font.material));
            }
            finally
            {
                // BenchmarkSpawnType is static and outlives the test, so it is put back to 0 even
                // when an assertion fails, or later loads would spawn TextMesh objects.
                Scenes.BenchmarkSpawnType = 0;
            }
        }

        [Fact]
        public void TheWheelSpinsWithTheArrowsAndShowsItsClampedMotion()
        {
            Scenes.Load("Wheel");
            EngineHost.Frame();
            Rigidbody wheel = Obj("Wheel").GetComponent<Rigidbody>();
            Material material = Obj("MotionVectors").GetComponent<MeshRenderer>().sharedMaterial;
            Assert.Equal(100, wheel.maxAngularVelocity);

            Run("key up 0.5");
            Assert.True(wheel.angularVelocity.x < -5);
            // Expects _MotionAmount to be the spin rate divided by the cap of 100 with the sign
            // flipped: an angular x of -12 would give 0.12. The check is to 5 decimal places.
            Assert.Equal(-wheel.angularVelocity.x / 100, material.GetFloat("_MotionAmount"), 5);
            Run("key up 2");
            // After 2.5 s of the up key the value is clamped at 0.25, e.g. an angular x of -40
            // gives 0.25 rather than 0.4.
            Assert.Equal(0.25f, material.GetFloat("_MotionAmount"));
            Run("key down 6");
            Assert.True(wheel.angularVelocity.x > 25);
            // The down key reverses the spin past 25, so the value clamps at the other end, -0.25.
            Assert.Equal(-0.25f, material.GetFloat("_MotionAmount"));
        }

        [Fact]
        public void TheMaterialFactoryKeepsOneMaterialPerShaderUntilDisposed()
        {
            // The stub's shader table is static, so a registered name stays known to Shader.Find
            // in later tests.
            Shader.Register("Hidden/Test/Blur");
            var factory = new MaterialFactory();
            Material blur = factory.Get("Hidden/Test/Blur");
            Assert.Same(blur, factory.Get("Hidden/Test/Blur"));
            // The material's expected name comes from the last part of the shader path, "Blur".
            Assert.Equal("PostFX - Blur", blur.name);
            factory.Dispose();
            // Uses == rather than Assert.Null, because a destroyed Unity object compares equal to
            // null while the reference itself still points at it.
            Assert.True(blur == null);
            // After Dispose the cache is empty, so the same shader name yields a fresh, live
            // material.
            Material again = factory.Get("Hidden/Test/Blur");
            Assert.NotSame(blur, again);
            Assert.False(again == null);
            var e = Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Test/None"));
            Assert.Equal("Shader not found (Hidden/Test/None)", e.Message);
        }
    }
}
