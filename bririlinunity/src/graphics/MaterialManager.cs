/*
 * Caches material wrappers for drawing, first by image and then by a string key, in a singleton
 * shared by all callers. A null image is filed under the shared empty_ image, since a dictionary
 * key cannot be null. Each lookup resets the material's NotAccessFrame. RemoveInvalidMaterials
 * counts that value up on each call and disposes materials left unused, along with every material
 * of a disposed image, while Clear disposes everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using bririlin.unity.ui;
using Graphics = bririlin.unity.ui.Graphics;

namespace bririlin.unity.graphics
{
    /// <summary>
    /// マテリアルを管理します<br />
    /// </summary>
    public class MaterialManager
    {
        /// <summary>
        /// マテリアルマネージャーのインスタンス
        /// </summary>
        private static MaterialManager instance_;
        /// <summary>
        /// 各種マテリアルを保持するディレ、キーは#GetMaterialを参照
        /// </summary>
        private Dictionary<Image, Dictionary<string, Material>> materlas_ = new Dictionary<Image, Dictionary<string, Material>>();
        /// <summary>
        /// Imageがnullのとき適応するので、GetMaterialを投げるとき、nullを引数にする場合はこいつを使う
        /// </summary>
        private static Image empty_ = new Image();

        /// <summary>
        /// マテリアル名とシェーダーの生成に使うビルダー<br />
        /// </summary>
        private static ShaderBuilder GetMaterial_sb = new ShaderBuilder();
        /// <summary>
        /// 各種初期化<br />
        /// シングルトンのため持続的に存在する
        /// </summary>
        protected MaterialManager()
        {
        }

        /// <summary>
        /// このクラスのインスタンスを取得する
        /// </summary>
        /// <returns></returns>
        public static MaterialManager GetInstance()
        {
            // Created on first use; instance_ is not assigned anywhere else.
            if (instance_ == null)
            {
                instance_ = new MaterialManager();
            }
            return instance_;
        }

        /// <summary>
        /// 頂点色を元に、透明なマテリアルを初期化または取得します<br />
        /// シェーダーを作成する標準メソッドです<br />
        /// このシェーダは<br />
        /// _MainTex : マテリアルのテクスチャ情報です<br />
        /// </summary>
        /// <param name="g"></param>
        /// <param name="image">使われます画像</param>
        /// <param name="colors">添付される頂点カラー</param>
        /// <param name="clipRegion"></param>
        /// <returns></returns>
        public Material GetMaterial(Graphics g, Image image, Color[] colors, bool clipRegion = false)
        {
            // Picks one alpha for all vertices: the first alpha from 0.01 up to below 0.99 wins,
            // otherwise the last alpha below 0.01, otherwise 1. Example: alphas 1, 0.005, 0.5 give
            // 0.005 and then 0.5; alphas 1 and 0 give 0.
            float alpha = 1;
            for (int i = 0; i < colors.Length; ++i)
            {
                if (colors[i].a < 0.01f)
                {
                    alpha = colors[i].a;
                }
                else if (colors[i].a < 0.99f)
                {
                    alpha = colors[i].a;
                    break;
                }
            }
            return GetMaterial(g, image, alpha, clipRegion);
        }

        /// <summary>
        /// 共通のマテリアルを初期化または取得します<br />
        /// </summary>
        /// <param name="g"></param>
        /// <param name="image">使われます画像</param>
        /// <param name="alpha">透明度を利用する場合</param>
        /// <param name="clipRegion">切り出しを行う場合</param>
        /// <param name="opaTransOrder">Opaque系とTransparent系のパス分離<br />
        /// OpaqueとTransparentの初期値は-1(無し)指定した場合はそのレイヤーに設定する(想定1,2)<br />
        /// ブレンドを利用する場合は自動的に3(Overlay)になる
        /// </param>
        /// <returns></returns>
        public Material GetMaterial(Graphics g, Image image = null, float alpha = 1, bool clipRegion = false, int opaTransOrder = -1)
        {
            var img = image != null ? image : empty_;
            // A figure clip set on the Graphics forces clipping.
            if (g.setFigureClip_) clipRegion = true;

            // The builder is a single static instance, so its name and untiColor hold only until
            // the next Init.
            var sb_ = GetMaterial_sb;
            sb_.Init(g, image, alpha, clipRegion, opaTransOrder);
            string key = sb_.GetName();

            // 現状、無し、ウィンドウ(含マスク効果)何れかのクリップ形態のみに対応
            Dictionary<string, Material> dic;
            if (!materlas_.TryGetValue(img, out dic))
            {
                materlas_[img] = dic = new Dictionary<string, Material>();
            }
            var mKey = key;
            // With blend mode 1 and no clipping, the blend color joins the cache key but not the
            // shader key, so each blend color gets its own material over one shared shader.
            if (!clipRegion)
            {
                if (g.blendMode_ == 1)
                {
                    mKey = mKey + ":" + g.blendColor_.ToString();
                }
            }
            Material mtl = null;
            if (!dic.TryGetValue(mKey, out mtl))
            {
                var sm = ShaderManager.GetInstance();
                var _xml = sm.Find(key);
                // The shader is built and registered only when the ShaderManager does not know
                // this key yet.
                if (_xml == null)
                {
                    _xml = sb_.ToShader();
                    sm.Regist(_xml);
                }
                // The wrapper is filed under img but receives the original image, so with a null
                // image no main texture is set.
                dic[mKey] = mtl = new Material(_xml, image);
                mtl.key_ = mKey;
                mtl.UntiColor = sb_.untiColor;
                if (!clipRegion)
                {
                    if (g.blendMode_ == 1)
                    {
                        // Blend values are written once, at creation. A cache hit returns them
                        // unchanged, and the color in the key keeps that hit matching the request.
                        var m = mtl.GetMaterial();
                        m.SetFloat("_BlendAlpha", g.blendColor_.a);
                        m.SetColor("_BlendColor", new Color(g.blendColor_.r, g.blendColor_.g, g.blendColor_.b, 1f));//_BlendColorのAlphaは使用されないので１相当にしておく。
                    }
                }
            }
            // Any access resets the idle counter that RemoveInvalidMaterials counts up.
            mtl.NotAccessFrame = 0;
            return mtl;
        }

        /// <summary>
        /// 指定したシェーダ data型→ setMat データ名 改行。 [types] int, float, Color, Vector4, Matrix4x4, Texture, Buffer
        /// </summary>
        /// <param name="shader"></param>
        /// <param name="image">使われます<br />
        /// 使われている場合、シェーダ側で uniform sampler2D _MainTex;として宣言する</param>
        /// <param name="args">key, value の形式で float, int, Color, etc..</param>
        /// <returns>マテリアル</returns>
        public Material GetMaterial(Shader shader, Image image, params object[] args)
        {
            Image img = image != null ? image : empty_;

            string key = shader.name;
            Dictionary<string, Material> dic;
            if (!materlas_.TryGetValue(img, out dic))
            {
                materlas_[img] = dic = new Dictionary<string, Material>();
            }
            // Every argument, names and values alike, is appended in its string form. Example:
            // shader "S" with args "_A", 2 gives the key "S:_A:2", so a different value makes a
            // new material.
            int i = 0;
            for (; i < args.Length; ++i)
            {
                key = key + ":" + args[i];
            }
            Material mtl = null;
            if (dic.TryGetValue(key, out mtl))
            {
                mtl.NotAccessFrame = 0;
                return mtl;
            }

            // The shader is registered under its name if the manager does not know it yet.
            var man = ShaderManager.GetInstance();
            var _xml = man.Find(shader.name);
            if (_xml == null)
            {
                man.Regist(shader);
            }
            dic[key] = mtl = new Material(shader, image);
            mtl.key_ = key;


            var mat = mtl.GetMaterial();
            // Arguments are read as name and value pairs and are set only when the material is
            // created; values of other types are ignored.
            for (i = 0; i < args.Length; i += 2)
            {
                var name = (string)args[i];
                var arg = args[i + 1];

                if (arg is int)
                {
                    mat.SetInt(name, (int)arg);
                }
                else if (arg is float)
                {
                    mat.SetFloat(name, (float)arg);
                }
                else if (arg is Color)
                {
                    mat.SetColor(name, (Color)arg);
                }
                else if (arg is Vector4)
                {
                    mat.SetVector(name, (Vector4)arg);
                }
                else if (arg is Matrix4x4)
                {
                    mat.SetMatrix(name, (Matrix4x4)arg);
                }
                else if (arg is Texture)
                {
                    mat.SetTexture(name, (Texture)arg);

                }
                else if (arg is Image)
                {
                    // An Image is set through its Unity texture.
                    mat.SetTexture(name, ((Image)arg).GetImage());
                }
                else if (arg is ComputeBuffer)
                {
                    mat.SetBuffer(name, (ComputeBuffer)arg);
                }
            }
            return mtl;
        }

        /// <summary>
        /// 新規にコピーを作成
        /// </summary>
        /// <param name="material">コピー元シェーダ（の入ったマテリアル）</param>
        /// <param name="image">使うイメージ</param>
        /// <returns>イメージ入りのマテリアル</returns>
        public Material GetMaterial(Material material, Image image)
        {
            // Copies are cached per image under the source's key_, so one pair of source and image
            // yields one copy.
            Image img = image != null ? image : empty_;
            Dictionary<string, Material> dic;
            if (!materlas_.TryGetValue(img, out dic))
            {
                materlas_[img] = dic = new Dictionary<string, Material>();
            }
            // On a hit the material cached for this image is returned.
            Material cached;
            if (dic.TryGetValue(material.key_, out cached))
            {
                cached.NotAccessFrame = 0;
                return cached;
            }
            // The copy's own key_ is its shader name, and its idle counter starts at 0.
            return dic[material.key_] = new Material(material.GetMaterial(), image);
        }

        /// <summary>
        /// 現在使ってないマテリアルを刈り取る
        /// </summary>
        public void RemoveInvalidMaterials()
        {
            var max_fr = IApplication.GetCurrentApp().GetTotalFrames();
            // invalidate image remove
            List<Image> removes = new List<Image>();
            // All materials of a disposed image are disposed, and the image entry is removed after
            // the walk, since the dictionary cannot change while it is being enumerated.
            foreach (var image in materlas_.Keys)
            {
                if (image != null && image != empty_ && image.IsDisposed)
                {
                    var mtls = materlas_[image];
                    foreach (var mtl in mtls)
                    {
                        mtl.Value.Dispose();
                    }
                    removes.Add(image);
                }
                else
                {
                    var mtls = materlas_[image];
                    string removeKey = null;
                    foreach (var mtl in mtls)
                    {
                        mtl.Value.NotAccessFrame += 1;
                        // Example: a material not fetched for 51 calls is disposed on the 51st,
                        // while one with UntiColor set survives until its counter reaches 500. At
                        // most one material per image is disposed per call.
                        if (mtl.Value.NotAccessFrame > 50)
                        {
                            bool remove = true;
                            if (mtl.Value.UntiColor)
                            {
                                // 色つきの単色画像
                                if (mtl.Value.NotAccessFrame < 500) remove = false;
                            }
                            if (remove)
                            {
                                mtl.Value.Dispose();
                                removeKey = mtl.Key;
                                break;//foreach
                            }
                        }
                    }
                    if (removeKey != null)
                    {
                        // Removal waits until the enumeration has stopped.
                        mtls.Remove(removeKey);
                    }
                }
            }
            foreach (var rmImg in removes)
            {
                materlas_.Remove(rmImg);
            }
        }
        /// <summary>
        /// 全てのマテリアルを削除
        /// </summary>
        public void Clear()
        {
            // Every wrapper is disposed before the map is emptied.
            foreach (var image in materlas_.Keys)
            {
                var mtls = materlas_[image];
                foreach (var mtl in mtls)
                {
                    mtl.Value.Dispose();
                }
            }
            materlas_.Clear();
        }
    }
}
