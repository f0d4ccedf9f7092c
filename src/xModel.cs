/*
 * Loads a content-pipeline model and draws every mesh with BasicEffect lighting, placed by the
 * 単位行列 orientation and pos inherited from 基本Model. Initialize must be called before any draw,
 * since the model field starts null. The two opaque Draw overloads differ only in ambient color.
 * DrawAlpha turns on source-alpha blending and culls counterclockwise faces, then switches
 * blending off again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ExClientSizeChanged
{
    class xModel : 基本Model
    {
        private Model model = null;

        public xModel() { }

        public void Initialize(ContentManager content, String assetName) {

            model = content.Load<Model>(assetName);

        }

        public void Draw(GraphicsDeviceManager graphics, Matrix view, Matrix projection) 
        {

            // These states are set on every call, so state left by earlier draws does not carry
            // over into this one.
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.None;
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;

            // With row vectors, the world matrix applies 単位行列 first, then the mesh's bone
            // transform, then the move to pos.
            foreach (ModelMesh mesh in model.Meshes)
            {

                // foreach casts each effect to BasicEffect, so the model's meshes must use
                // BasicEffect.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    //ライトを付ける（色は基本的に白）
                    effect.EnableDefaultLighting();
                    //環境光
                    effect.AmbientLightColor = new Vector3(0.5f, 0.5f, 0.5f);
                    //ビュー行列を設定（カメラ）
                    effect.View = view;
                    //プロジェクション行列を設定（カメラ）
                    effect.Projection = projection;
                    //ワールド行列
                    effect.World = this.単位行列 * mesh.ParentBone.Transform * Matrix.CreateTranslation(pos);

                }

                //メッシュの描画
                mesh.Draw();

            }

        }

        /// <summary>
        /// Same as the three-argument Draw but with ambient light chosen by the caller; unitModel
        /// passes 0.8 gray.
        /// </summary>
        public void Draw(GraphicsDeviceManager graphics, Matrix view, Matrix projection, Vector3 アンビエント光)
        {

            graphics.GraphicsDevice.RenderState.CullMode = CullMode.None;
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;

            foreach (ModelMesh mesh in model.Meshes)
            {

                foreach (BasicEffect effect in mesh.Effects)
                {
                    //ライトを付ける（色は基本的に白）
                    effect.EnableDefaultLighting();
                    //環境光
                    effect.AmbientLightColor = アンビエント光;
                    //ビュー行列を設定（カメラ）
                    effect.View = view;
                    //プロジェクション行列を設定（カメラ）
                    effect.Projection = projection;
                    //ワールド行列
                    effect.World = this.単位行列 * mesh.ParentBone.Transform * Matrix.CreateTranslation(pos);

                }

                //メッシュの描画
                mesh.Draw();

            }

        }

        public void DrawAlpha(GraphicsDeviceManager graphics, Matrix view, Matrix projection) 
        {

            // Unlike Draw, counterclockwise faces are culled here, and standard alpha blending
            // weights the source by its alpha.
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            graphics.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;

            foreach (ModelMesh mesh in model.Meshes)
            {

                foreach (BasicEffect effect in mesh.Effects)
                {
                    //ライトを付ける（色は基本的に白）
                    effect.EnableDefaultLighting();
                    //環境光
                    effect.AmbientLightColor = new Vector3(0.5f, 0.5f, 0.5f);
                    //ビュー行列を設定（カメラ）
                    effect.View = view;
                    //プロジェクション行列を設定（カメラ）
                    effect.Projection = projection;
                    //ワールド行列
                    effect.World = this.単位行列 * mesh.ParentBone.Transform * Matrix.CreateTranslation(pos);

                }

                //メッシュの描画
                mesh.Draw();

            }

            // Blending is turned off afterwards so later draws that don't set it are opaque.
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;

        }

    }
}
