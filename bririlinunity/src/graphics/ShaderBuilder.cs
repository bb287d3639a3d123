/*
 * Turns the drawing state of a ui Graphics and an optional Image into ShaderLab fixed-function
 * shader source and compiled Shader objects. Init reads the Graphics fields and folds them into a
 * few flags plus an alpha class. GetNameId packs those flags into a bit id, GetName turns the id
 * into a shader name cached in a static dictionary, and GetCode builds the source around that
 * name, which ToShader compiles. Init, or setting the public fields directly, must come before the
 * other calls, which read only those fields. Equality and hashing go through the generated name.
 */
using System.Collections.Generic;
using bririlin.unity.ui;
using UnityEngine;

namespace bririlin.unity.graphics
{
    /// <summary>
    /// Builds fixed-function shader source from drawing state; the name bits below encode every
    /// state that changes the code, so equal names mean identical shaders.
    /// </summary>
    public class ShaderBuilder
    {
        /// <summary>
        /// Each flag is a distinct power of two, so an id holds any combination; GetName appends
        /// name parts in its own test order, not in bit order.
        /// </summary>
        private const int NAMEBIT_GUI = 1;
        private const int NAMEBIT_SETCLIP = 2;
        private const int NAMEBIT_USECLIP = 4;
        private const int NAMEBIT_MASKMODE = 8;
        private const int NAMEBIT_TEXTURE = 16;
        private const int NAMEBIT_BLEND = 32;
        private const int NAMEBIT_ADD = 64;
        private const int NAMEBIT_SUB = 128;
        private const int NAMEBIT_OPAQUE = 256;
        private const int NAMEBIT_TRANSPARENT = 512;
        private const int NAMEBIT_ALPHATEST = 1024;
        private const int NAMEBIT_OPATRANS1 = 2048;
        private const int NAMEBIT_OPATRANS2 = 4096;
        private const int NAMEBIT_INDEX0 = 8192;
        private const int NAMEBIT_INDEX1 = 16384;
        private const int NAMEBIT_INDEX2 = 32768;
        private const int NAMEBIT_UNTICOLOR = 65536;
        /// <summary>
        /// Alpha class set by Init: -1 for no image, 0 opaque, 1 alpha test, 2 translucent.
        /// </summary>
        public int alphaType;
        /// <summary>
        /// -1 for no split; 1 draws the part with alpha above 0.99, and 2 draws the part at or
        /// below it.
        /// </summary>
        public int opaTransOrder;
        /// <summary>
        /// 0 normal, 1 add, 2 subtract; the two ratios that follow are compared against 255 as full
        /// strength.
        /// </summary>
        public int renderOperator;
        public int renderSrcAlpha;
        public int renderDstAlpha;
        public bool isGUI;
        public bool setClip;
        public bool useClip;
        public bool maskMode;
        public bool useTexture;
        public bool useBlendColor;
        public bool untiColor;
        private static Dictionary<int, string> nameCache_ = new Dictionary<int, string>();

        /// <summary>
        /// メンバ変数設定
        /// </summary>
        public void Init(bririlin.unity.ui.Graphics g, Image img = null, float alpha = 1.0f, bool clipRegion = false, int opaTransOrder = -1)
        {
            // A figure clip being set forces clip-writing mode even when the caller passed false.
            if (g.setFigureClip_)
            {
                clipRegion = true;
            }

            // A draw without an image gets no SetTexture stage in GetCode.
            useTexture = (img != null);

            renderOperator = g.renderOperator_;
            renderSrcAlpha = g.renderSrcRatio_;
            renderDstAlpha = g.renderDstRatio_;
            isGUI = g.IsGUI();

            // Add with full source and zero destination is plain replacement, so it is folded into
            // the normal operator and shares its shader.
            if (renderOperator == 1 && renderSrcAlpha >= 255 && renderDstAlpha == 0)
            {
                renderOperator = 0;
            }

            // Clip-writing passes discard colour output anyway, so they never take the blend
            // colour path.
            useBlendColor = !clipRegion && g.blendMode_ == 1;

            setClip = clipRegion;
            useClip = g.clipEnable_;
            // Mask mode needs clip writing, a figure clip and its mask flag together; it makes the
            // clip pass stamp 0 instead of 1.
            maskMode = setClip && g.setFigureClip_ && g.isFigureClipMask_;

            // Untinted path only when nothing modulates the texture: fully opaque, normal
            // operator, no blend colour, not writing clip.
            untiColor = !setClip &&
                        img != null &&
                        alpha >= 0.99f &&
                        renderOperator == 0 &&
                        renderSrcAlpha >= 255 &&
                        g.blendMode_ == 0;

            // -1 marks draws without an image; the steps below can still raise it to 1 or 2.
            alphaType = -1;
            if (img != null)
            {
                alphaType = img.GetAlphaType();
            }

            this.opaTransOrder = opaTransOrder;

            // A forced opaque or translucent order overrides the image's own alpha type.
            if (opaTransOrder == 1)
            {
                alphaType = 1;
            }
            else if (opaTransOrder == 2)
            {
                alphaType = 2;
            }

            // Add and subtract always need the translucent path because they read the destination.
            if (renderOperator != 0) // add, sub
            {
                // This runs after the order override, so add or subtract takes precedence over
                // order 1; opaTransOrder itself is kept and still chooses the AlphaTest line in
                // GetCode.
                alphaType = 2;
            }

            // Alpha below 0.01 turns opaque into alpha test so invisible pixels are dropped; alpha
            // up to 0.99 forces translucency.
            if (alpha < 0.01f)
            {
                // Example: an opaque image at alpha 0.5 becomes class 2, and the same image at
                // alpha 0 becomes class 1; a class -1 draw is untouched by the near-zero case.
                // Alpha of exactly 0.99 passes the untinted test above and is still forced
                // translucent here.
                if (alphaType == 0) // opaque
                {
                    alphaType = 1; // alphatest
                }
            }
            else
                if (alpha <= 0.99f
                    && alphaType != 2)
                {
                    alphaType = 2; // translucent
                }
        }

        /// <summary>
        /// シェーダ生成
        /// </summary>
        public Shader ToShader()
        {
            // The material is only a vehicle for compiling the source; its shader survives after
            // the material is destroyed.
            var material = new UnityEngine.Material(GetCode());
            var shader = material.shader;
            // Object resolves to UnityEngine.Object, whose Destroy removes the material at the end
            // of the frame rather than at once.
            Object.Destroy(material);
            return shader;
        }

        /// <summary>
        /// シェーダコード生成
        /// </summary>
        public string GetCode()
        {
            // The id is used only for the third-variant queue offset; every other choice reads the
            // fields directly, so the fields and the id must stay in step.
            var nameId = GetNameId();
            string code = null;
            var name = GetName();
            var blend = "";
            var clip = "";
            var alpha = "";
            // These defaults are what GUI drawing keeps, because the depth and queue branch below
            // is skipped for GUI: no depth writes, Geometry queue, Opaque type.
            var depthWrite = "ZWrite Off";
            var combine = "";
            var binder = "";
            var tag_queue = "Geometry";
            var tag_render = "Opaque";
            var prop_blend = "";
            var prop_color = "";

            // Clip-writing pass draws nothing to colour (Blend Zero One) and only stamps the
            // stencil: 1 for clip, 0 for mask.
            if (setClip)
            {
                var stencil = "1";

                if (maskMode)
                {
                    stencil = "0";
                }

                // This template has no blend, queue, depth or binding placeholders, so the later
                // Replace calls for them change nothing here.
                code = @"
                    Shader '<name>' {
			            Properties {
			                _MainTex ('Base (RGB)', 2D)  = 'white' {}
			            }
			            SubShader {
			                Tags {'Queue'='Transparent' 'IgnoreProjector'='True' 'RenderType'='Transparent'}
                            Pass {
                                Lighting Off ZWrite Off Cull Off
                                Blend Zero One
                                AlphaTest GEqual 0.01
                                Stencil { Ref <stencil> Comp always Pass replace }
                                <tex>
                            }
			            }
			        }";

                if (useTexture)
                {
                    // Sampling the texture lets AlphaTest GEqual 0.01 drop transparent texels, so
                    // the stencil follows the image's shape rather than its quad.
                    combine = "SetTexture [_MainTex] { combine texture }";
                }

                code = code.Replace("<stencil>", stencil);
            }
            else
            {
                if (useClip)
                {
                    // Draws only where the stencil is non-zero, i.e. inside a region stamped by a
                    // clip pass.
                    clip = "Stencil { Ref 0 Comp NotEqual }";
                }

                // Untinted draws skip channel binding and use the texture as is; every other case
                // binds vertex colour for the primary term used below.
                if (!untiColor)
                {
                    binder = @"
                    BindChannels {
                        Bind 'vertex', vertex
                        Bind 'texcoord', texcoord
                        Bind 'color', color
                    }";
                }

                if (!isGUI)
                {
                    // Class 2 goes to the Transparent queue without depth writes. Class 1 goes to
                    // AlphaTest with depth writes and a 0.01 cutoff. Anything else, including -1,
                    // goes to Geometry with depth writes.
                    if (alphaType == 2)
                    {
                        depthWrite = "ZWrite Off";
                        tag_queue = "Transparent";
                        tag_render = "Transparent";
                    }
                    else if (alphaType == 1)
                    {
                        depthWrite = "ZWrite On";
                        alpha = "AlphaTest GEqual 0.01";
                        tag_queue = "AlphaTest";
                        tag_render = "TransparentCutout";
                    }
                    else
                    {
                        depthWrite = "ZWrite On";
                        tag_queue = "Geometry";
                        tag_render = "Opaque";
                    }

                    // The third add variant is queued one slot earlier, e.g. Geometry-1, so it
                    // renders before its peers.
                    if ((nameId & NAMEBIT_INDEX2) != 0)
                    {
                        tag_queue += "-1";
                    }

                    // The two order passes split a sprite by alpha 0.99 so opaque and translucent
                    // parts can be drawn separately.
                    if (opaTransOrder == 1)
                    {
                        // These replace any alpha-test line chosen above, so a class 1 draw in
                        // order pass 1 cuts at 0.99 instead of 0.01.
                        alpha = "AlphaTest Greater 0.99";
                    }
                    else if (opaTransOrder == 2)
                    {
                        alpha = "AlphaTest LEqual  0.99";
                    }
                }

                if (useTexture)
                {
                    // Without a blend colour the texture is modulated by vertex colour, or used
                    // alone when untinted.
                    if (!useBlendColor)
                    {
                        if (!untiColor)
                        {
                            combine = "SetTexture [_MainTex] { combine texture * primary }";
                        }
                        else
                        {
                            combine = "SetTexture [_MainTex] { combine texture }";
                        }
                    }
                    else
                    {
                        // Three stages: the blend colour times the texture alpha; then a mix in
                        // which _BlendAlpha 1 keeps that colour and 0 gives the plain texture;
                        // then modulation by vertex colour.
                        prop_blend = @"
                        _BlendColor ('BlendColor', Color) = (1,1,1,1)
                        _BlendAlpha ('BlendAlpha', Range(0,1)) = 1
                        ";

                        combine = @"
                        SetTexture [_MainTex] {
                            ConstantColor [_BlendColor]
                            combine constant * texture alpha
                        }

                        SetTexture [_MainTex] {
                            ConstantColor (1,1,1,[_BlendAlpha])
                            combine previous lerp(constant) texture
                        }

                        SetTexture [_MainTex] {
                            combine previous * primary
                        }
                        ";
                    }
                }

                if (renderOperator == 1)
                {
                    // Blend factors follow the source and destination ratios out of 255; these
                    // branches must match the index bits in GetNameId or cached names will point
                    // at wrong shaders.
                    if (renderSrcAlpha + renderDstAlpha == 255)
                    {
                        // Example: src 128 and dst 127 sum to 255, giving ordinary alpha blending;
                        // the second factor pair sets the output alpha separately.
                        blend = "Blend SrcAlpha OneMinusSrcAlpha, One OneMinusSrcAlpha";
                    }
                    else if (renderDstAlpha == 255)
                    {
                        // Full destination with partial source adds the source, weighted by its
                        // alpha, onto the target.
                        blend = "Blend SrcAlpha One";
                    }
                    else
                    {
                        // The remaining case drops the source colour and darkens the destination
                        // by the source alpha.
                        blend = "Blend Zero OneMinusSrcAlpha, One OneMinusSrcAlpha";
                    }
                }
                else if (renderOperator == 2)
                {
                    if (renderSrcAlpha + renderDstAlpha == 255)
                    {
                        // RevSub takes destination minus source; e.g. src 100 and dst 155 land
                        // here and subtract the alpha-weighted source colour.
                        blend = "Blend SrcAlpha One, One OneMinusSrcAlpha BlendOp RevSub";
                    }
                    else if (renderSrcAlpha > 0)
                    {
                        blend = "Blend SrcAlpha One BlendOp RevSub";
                    }
                    else
                    {
                        blend = "Blend Zero OneMinusSrcAlpha, One OneMinusSrcAlpha"; // same as add
                    }
                }
                else if (alphaType == 0)
                {
                    // Only the normal operator reaches these two branches: class 0 turns blending
                    // off, and every other class, including -1, gets standard alpha blending.
                    blend = "Blend Off";
                }
                else
                {
                    blend = "Blend SrcAlpha OneMinusSrcAlpha, One OneMinusSrcAlpha";
                }

                code = @"
                Shader '<name>' {
			        Properties {
			            _MainTex ('Base (RGB)', 2D)  = 'white' {}
                        <prop_color>
                        <prop_blend>
			        }
			        SubShader {
			            Tags {'Queue'='<tag_queue>' 'IgnoreProjector'='True' 'RenderType'='<tag_render>'}
                        Pass {
                            Lighting Off <depth> Cull Off
                            <alpha>
                            <blend>
                            <clip>
                            <bind>
                            <tex>
                        }
			        }
			    }";
            }

            // The placeholders are distinct, so only the quote swap at the end depends on order.
            code = code.Replace("<name>", name);
            code = code.Replace("<prop_blend>", prop_blend);
            code = code.Replace("<prop_color>", prop_color);
            code = code.Replace("<tag_queue>", tag_queue);
            code = code.Replace("<tag_render>", tag_render);
            code = code.Replace("<depth>", depthWrite);
            code = code.Replace("<alpha>", alpha);
            code = code.Replace("<blend>", blend);
            code = code.Replace("<clip>", clip);
            code = code.Replace("<bind>", binder);
            code = code.Replace("<tex>", combine);
            // Templates use single quotes for readability; ShaderLab needs double quotes, so this
            // must run after all substitutions.
            code = code.Replace("'", "\"");
            return code;
        }

        /// <summary>
        /// Names are cached per id in a static dictionary shared by all builders; not guarded for
        /// use from several threads.
        /// </summary>
        public string GetName()
        {
            // Example: a non-GUI textured add with src 128 and dst 127 at class 2 has id
            // 16|64|8192|512 and the name Bririlin/Texture-Add0-Trans.
            var id = GetNameId();
            string name;

            if (nameCache_.TryGetValue(id, out name))
            {
                return name;
            }

            name = "Bririlin/";

            if ((id & NAMEBIT_GUI) != 0)
            {
                // GUI is appended without a slash, so names read Bririlin/GUIClip/... or
                // Bririlin/GUITexture and so on.
                name += "GUI";
            }

            if ((id & NAMEBIT_SETCLIP) != 0)
            {
                if ((id & NAMEBIT_MASKMODE) != 0)
                {
                    name += "Mask/";
                }
                else
                {
                    name += "Clip/";
                }
            }

            if ((id & NAMEBIT_UNTICOLOR) != 0)
            {
                name += "Unc/";
            }

            if ((id & NAMEBIT_USECLIP) != 0)
            {
                name += "Clipped";
            }

            if ((id & NAMEBIT_TEXTURE) != 0)
            {
                name += "Texture";
            }
            else
            {
                name += "Shape";
            }

            if ((id & NAMEBIT_BLEND) != 0)
            {
                name += "Blend";
            }

            if ((id & NAMEBIT_ADD) != 0)
            {
                name += "-Add";
            }

            if ((id & NAMEBIT_SUB) != 0)
            {
                name += "-Sub";
            }

            if ((id & NAMEBIT_INDEX0) != 0)
            {
                name += "0";
            }

            if ((id & NAMEBIT_INDEX1) != 0)
            {
                name += "1";
            }

            if ((id & NAMEBIT_INDEX2) != 0)
            {
                name += "2";
            }

            if ((id & NAMEBIT_OPAQUE) != 0)
            {
                name += "-Opaque";
            }

            if ((id & NAMEBIT_TRANSPARENT) != 0)
            {
                name += "-Trans";
            }

            if ((id & NAMEBIT_ALPHATEST) != 0)
            {
                name += "-Alpha";
            }

            if ((id & NAMEBIT_OPATRANS1) != 0)
            {
                name += "OT1";
            }

            if ((id & NAMEBIT_OPATRANS2) != 0)
            {
                name += "OT2";
            }

            // Stored after building, so later builders with the same id skip the string
            // concatenation.
            nameCache_[id] = name;
            return name;
        }

        /// <summary>
        /// Clip-writing shaders ignore blend, operator and alpha bits, so those bits are only set
        /// in the non-clip branch, mirroring GetCode.
        /// </summary>
        public int GetNameId()
        {
            var id = 0;

            if (isGUI)
            {
                id |= NAMEBIT_GUI;
            }

            if (useTexture)
            {
                id |= NAMEBIT_TEXTURE;
            }

            if (setClip)
            {
                id |= NAMEBIT_SETCLIP;

                if (maskMode)
                {
                    id |= NAMEBIT_MASKMODE;
                }
            }
            else
            {
                if (useClip)
                {
                    id |= NAMEBIT_USECLIP;
                }

                if (useBlendColor)
                {
                    id |= NAMEBIT_BLEND;
                }

                if (untiColor)
                {
                    id |= NAMEBIT_UNTICOLOR;
                }

                // The index bits repeat the add and subtract blend-factor branches of GetCode,
                // giving one id per distinct blend line.
                if (renderOperator == 1)
                {
                    id |= NAMEBIT_ADD;

                    if (renderSrcAlpha + renderDstAlpha == 255)
                    {
                        id |= NAMEBIT_INDEX0;
                    }
                    else if (renderDstAlpha == 255)
                    {
                        id |= NAMEBIT_INDEX1;
                    }
                    else
                    {
                        id |= NAMEBIT_INDEX2;
                    }
                }
                else if (renderOperator == 2)
                {
                    id |= NAMEBIT_SUB;

                    if (renderSrcAlpha + renderDstAlpha == 255)
                    {
                        id |= NAMEBIT_INDEX0;
                    }
                    else if (renderSrcAlpha > 0)
                    {
                        id |= NAMEBIT_INDEX1;
                    }
                    else
                    {
                        id |= NAMEBIT_INDEX2;
                    }
                }
                else if (alphaType == 0)
                {
                    id |= NAMEBIT_OPAQUE;
                }

                // Class and order bits are left out for GUI, matching GetCode, which ignores them
                // there.
                if (!isGUI)
                {
                    if (alphaType == 2)
                    {
                        id |= NAMEBIT_TRANSPARENT;
                    }
                    else if (alphaType == 1)
                    {
                        id |= NAMEBIT_ALPHATEST;
                    }

                    if (opaTransOrder == 1)
                    {
                        id |= NAMEBIT_OPATRANS1;
                    }

                    if (opaTransOrder == 2)
                    {
                        id |= NAMEBIT_OPATRANS2;
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Compares by generated name, so a builder equals a Shader or string with that name.
        /// </summary>
        public override bool Equals(object obj)
        {
            var name = GetName();

            if (obj != null)
            {
                if (obj is Shader)
                {
                    return name.Equals(((Shader)obj).name);
                }
                if (obj is string)
                {
                    return name.Equals((string)obj);
                }
            }

            // Another ShaderBuilder, or any other object, is not compared by name and falls
            // through to reference equality.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            var n = GetName();
            // Hashes the name, so a builder hashes like the string it equals.
            return n.GetHashCode();
        }
    }
}
