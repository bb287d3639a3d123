/*
 * Wraps a Unity material that is built from a shader or copied from another material, with an
 * optional image whose texture becomes the main texture. A shader-built wrapper creates its Unity
 * material only on the first GetMaterial call, and Dispose destroys it. MaterialManager overwrites
 * key_ and uses NotAccessFrame and UntiColor to decide when cached instances are disposed.
 */
using System;
using Object = UnityEngine.Object;
using bririlin.unity.ui;

namespace bririlin.unity.graphics
{
    /// <summary>
    /// KairoベースのマテリアルラッパーObject
    /// </summary>
    public class Material : IDisposable
    {
        /// <summary>
        /// 破棄済みならtrue
        /// </summary>
        public bool IsDisposed {
            get
            {
                // This also reads true for a shader-built wrapper before its first GetMaterial,
                // since the Unity material is only created there.
                return material_ == null;
            }
        }
        /// <summary>UNITYのシェーダー</summary>
        private UnityEngine.Shader shader_;
        /// <summary>
        /// 画像種別
        /// </summary>
        private Image image_;
        /// <summary>
        /// マテリアル
        /// </summary>
        private UnityEngine.Material material_;

        /// <summary>
        /// 生成済みマテリアル用のキー
        /// </summary>
        private int hashCode_;
        /// <summary>
        /// コピーシェード用のキー
        /// </summary>
        internal string key_;
        /// <summary>
        /// 削除に使用されないための設定
        /// </summary>
        internal int NotAccessFrame;

        /// <summary>
        /// 単色利用色やshaderの場合はtrue
        /// </summary>
        internal bool UntiColor;

        /// <summary>
        /// シェーダーから初期化する場合のエイリアス
        /// </summary>
        /// <param name="shader">シェーダー</param>
        /// <param name="image">画像。<br />
        /// 指定しない場合はImage.Empty;へ差し替えが入る</param>
        public Material(UnityEngine.Shader shader, Image image = null)
        {
            shader_ = shader;
            image_ = image;
            // key_ starts as the shader name; MaterialManager replaces it with its cache key.
            key_ = shader_.name;
        }

        /// <summary>
        /// マテリアルから初期化する場合のエイリアス
        /// </summary>
        /// <param name="material">複写するマテリアル</param>
        /// <param name="image">画像。<br />
        /// 指定しない場合はImage.Empty;へ差し替えが入る</param>
        public Material(UnityEngine.Material material, Image image = null)
        {
            shader_ = material.shader;
            image_ = image;
            key_ = shader_.name;
            // The Unity material is copied at once, so later changes to the source do not reach
            // it, and an image replaces the copied main texture.
            material_ = new UnityEngine.Material(material);
            if (image_ != null)
            {
                material_.mainTexture = image_.GetImage();
            }
        }

        /// <summary>
        /// 生成時の共通部
        /// </summary>
        private void Init()
        {
            // Example: key_ "S" with an image named "I" hashes "S:I"; without an image, only "S"
            // is hashed.
            string key = key_;
            if (image_ != null)
            {
                key += ":" + image_.GetName();
            }
            hashCode_ = key.GetHashCode();
            NotAccessFrame = 0;
        }

        /// <summary>
        /// シェーダーを返すアクセサー
        /// </summary>
        /// <returns>shader_</returns>
        public UnityEngine.Shader GetShader()
        {
            return shader_;
        }
        /// <summary>
        /// アイメージを返すアクセサー
        /// </summary>
        /// <returns>image_</returns>
        public Image GetImage()
        {
            return image_;
        }
        /// <summary>
        /// 本来のUnityマテリアル
        /// </summary>
        /// <returns>Unityマテリアル</returns>
        public UnityEngine.Material GetMaterial()
        {
            // Created on demand; a call after Dispose builds a fresh Unity material from the
            // shader.
            if (material_ == null)
            {
                material_ = new UnityEngine.Material(shader_);
                if(image_ != null)
                {
                    material_.mainTexture = image_.GetImage();
                }
            }
            return material_;
        }
        /// <summary>
        /// SetPassを呼ぶだけ
        /// </summary>
        /// <param name="pass">引数がなぜかいるので</param>
        /// <returns></returns>
        public bool SetPass(int pass)
        {
            return GetMaterial().SetPass(0);
        }

        /// <summary>
        /// インスタンス一致ならtrue
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality is by reference, so two wrappers with the same hash stay separate
            // dictionary keys.
            return object.ReferenceEquals(this, obj);
        }
        /// <summary>
        /// hashカウンタ
        /// </summary>
        /// <returns>生成時に作ったハッシュキー</returns>
        public override int GetHashCode()
        {
            return hashCode_;
        }
        /// <summary>
        /// disposeの本体
        /// </summary>
        public void Dispose()
        {
            // Setting material_ to null makes IsDisposed true.
            Object.Destroy(material_);
            material_ = null;
        }
    }
}
