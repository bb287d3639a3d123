/*
 * Checks that MaterialManager hands back one cached material per image and drawing state, disposes
 * materials left unused for a number of frames, and keys blend colours only when not clipping.
 * Also checks the shader names and code that ShaderBuilder makes from the Graphics state.
 */
using bririlin.unity.graphics;
using bririlin.unity.ui;
using UnityEngine;
using Xunit;
using Graphics = bririlin.unity.ui.Graphics;
using Material = bririlin.unity.graphics.Material;

namespace Tests
{
    public class MaterialTests
    {
        /// <summary>
        /// MaterialManager is a single shared instance, so every test reads and adds to the same
        /// cache.
        /// </summary>
        private readonly MaterialManager mm_ = MaterialManager.GetInstance();
        private readonly Graphics g_ = new Graphics();
        private readonly Image image_ = new Image();

        [Fact]
        public void MaterialsAreCachedPerImageAndStateAndDroppedWhenUnused()
        {
            BririlinApp app = TestApp.Start();
            Image other = new Image();
            Material plain = mm_.GetMaterial(g_, image_), half = mm_.GetMaterial(g_, image_, 0.5f);
            Material ofOther = mm_.GetMaterial(g_, other);
            Assert.Same(plain, mm_.GetMaterial(g_, image_));
            Assert.NotSame(plain, half);
            // An alpha of 0.5 and a colour pair whose second colour has alpha 0.5 map to the same
            // cached material.
            Assert.Same(half, mm_.GetMaterial(g_, image_, new[] { new Color(1, 1, 1, 1), new Color(1, 1, 1, 0.5f) }));
            Assert.NotSame(plain, ofOther);
            Assert.Same(plain.GetShader(), ShaderManager.GetInstance().Find("Bririlin/GUIUnc/Texture-Opaque"));
            // Each material is used once here; unused time is counted from these calls.
            plain.GetMaterial();
            half.GetMaterial();
            ofOther.GetMaterial();
            other.Dispose();
            for (int i = 0; i < 50; i++)
            {
                TestApp.Frame(app);
            }
            // After 50 frames the material of the disposed image is gone, while the half-alpha one
            // lasts until the next frame.
            Assert.True(ofOther.IsDisposed);
            Assert.False(half.IsDisposed);
            TestApp.Frame(app);
            Assert.True(half.IsDisposed);
            // A single-colour image's material is kept for 500 calls.
            Assert.False(plain.IsDisposed);
            // A disposed material is no longer cached, so the same request builds a new one.
            Assert.NotSame(half, mm_.GetMaterial(g_, image_, 0.5f));
        }

        [Fact]
        public void BlendColourMakesAMaterialPerColourUnlessClipping()
        {
            g_.blendMode_ = 1;
            g_.blendColor_ = new Color(1, 0, 0, 0.5f);
            Material red = mm_.GetMaterial(g_, image_);
            g_.blendColor_ = new Color(0, 0, 1, 0.5f);
            Material blue = mm_.GetMaterial(g_, image_);
            Assert.NotSame(red, blue);
            Assert.Same(red.GetShader(), blue.GetShader());
            // The blend colour is stored with alpha 1, and its alpha goes separately into
            // _BlendAlpha.
            Assert.Equal(new Color(0, 0, 1, 1), blue.GetMaterial().properties_["_BlendColor"]);
            Assert.Equal(0.5f, blue.GetMaterial().properties_["_BlendAlpha"]);
            // Once clipping is on, a new blend colour returns the same material as before.
            g_.setFigureClip_ = true;
            Material clipped = mm_.GetMaterial(g_, image_);
            g_.blendColor_ = new Color(1, 0, 0, 0.5f);
            Assert.Same(clipped, mm_.GetMaterial(g_, image_));
        }

        [Fact]
        public void ShaderNamesAndCodeFollowTheDrawingState()
        {
            ShaderBuilder sb = new ShaderBuilder();
            // Add with the whole source and none of the destination is plain drawing.
            g_.renderOperator_ = 1;
            sb.Init(g_, image_);
            Assert.Equal("Bririlin/GUIUnc/Texture-Opaque", sb.GetName());
            // Ratios of 128 and 127 move off plain drawing to the Add0 shader, with alpha blending
            // in its code.
            g_.renderSrcRatio_ = 128;
            g_.renderDstRatio_ = 127;
            sb.Init(g_, image_);
            Assert.Equal("Bririlin/GUITexture-Add0", sb.GetName());
            Assert.Contains("Blend SrcAlpha OneMinusSrcAlpha, One OneMinusSrcAlpha", sb.GetCode());
            g_.setFigureClip_ = true;
            g_.isFigureClipMask_ = true;
            // Initialising without an image under a clip mask gives a shape shader that always
            // writes the stencil.
            sb.Init(g_);
            Assert.Equal("Bririlin/GUIMask/Shape", sb.ToShader().name);
            Assert.Contains("Stencil { Ref 0 Comp always Pass replace }", sb.GetCode());
        }
    }
}
