/*
 * Applies paving layouts to a tile material. Every public mode method takes the same main, red,
 * green, blue, mask and gap TextureInfo plus the target Transform, and every one except Door
 * passes through QD. Some modes first change the infos in place for the main texture's aspect;
 * others adjust offsets and the _Hide*Tex floats after QD. QD writes the main texture first, then
 * the colour channels, then mask and gap, because mask and gap scales are divided out of the
 * material's mainTextureScale. Default tiling is 800 (plain surfaces) or 1000 (parts whose parent
 * name contains AppConfig.MeshRootName) divided by the texture's pixel size. _ExchangeTiling then
 * blends the x and y tiling by the material's global rotation plus the channel rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Holds no state of its own besides the two constants; the only shared state is the Material
    /// and the TextureInfo objects passed in, which several modes modify in place.
    /// </summary>
    public static class PavingFactory
    {
        /// <summary>
        /// Reference length for plain surfaces: a 400-pixel-wide texture gets tiling 800 / 400 = 2
        /// on x.
        /// </summary>
        private const float _TILING_FACTOR = 800;

        /// <summary>
        /// Reference length for generated mesh parts; DMGenerator sizes and border width are
        /// multiplied by it before being compared with texture sizes.
        /// </summary>
        private const float _MESHTILING_FACTOR = 1000;

        /// <summary>
        /// For a square main texture, mask and gap Scale become (1,1), so after QD their shader
        /// scales equal mainTextureScale. For a portrait main texture (width &lt; height), the
        /// colour channel offsets and the stored mask and gap Scale have their axes exchanged. A
        /// landscape main texture leaves every info as given. mainTexInfo must be non-null for the
        /// size test.
        /// </summary>
        public static void GZP(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            if (mainTexInfo.Size.x == mainTexInfo.Size.y)
            {
                if (maskTexInfo != null)
                    maskTexInfo.Scale = Vector2.one;
                if (gapTexInfo != null)
                    gapTexInfo.Scale = Vector2.one;
            }
            else if (mainTexInfo.Size.x < mainTexInfo.Size.y)
            {
                // Offsets are swapped in place on the caller's objects, e.g. (0.2, 0.7) becomes
                // (0.7, 0.2); a second call with the same objects swaps them back.
                if (redTexInfo != null)
                    redTexInfo.Offset = new Vector2(redTexInfo.Offset.y, redTexInfo.Offset.x);
                if (greenTexInfo != null)
                    greenTexInfo.Offset = new Vector2(greenTexInfo.Offset.y, greenTexInfo.Offset.x);
                if (blueTexInfo != null)
                    blueTexInfo.Offset = new Vector2(blueTexInfo.Offset.y, blueTexInfo.Offset.x);

                // Mask and gap keep their stored Scale values with axes exchanged; the square-case
                // values are not applied in this branch.
                if (maskTexInfo != null)
                    maskTexInfo.Scale = new Vector2(maskTexInfo.Scale.y, maskTexInfo.Scale.x);
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(gapTexInfo.Scale.y, gapTexInfo.Scale.x);
            }

            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        /// <summary>
        /// Same flow as GZP, but a square main texture gets gap Scale (1, 0.5). _SetGapInfo divides
        /// mainTextureScale by it, so main (2,2) gives gap scale (2,4), doubling the vertical gap
        /// repeats. The portrait branch only swaps existing values.
        /// </summary>
        public static void TQ_2(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
         TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            if (mainTexInfo.Size.x == mainTexInfo.Size.y)
            {
                if (maskTexInfo != null)
                    maskTexInfo.Scale = Vector2.one;
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(1.0f, 1.0f / 2.0f);
            }
            else if (mainTexInfo.Size.x < mainTexInfo.Size.y)
            {
                if (redTexInfo != null)
                    redTexInfo.Offset = new Vector2(redTexInfo.Offset.y, redTexInfo.Offset.x);
                if (greenTexInfo != null)
                    greenTexInfo.Offset = new Vector2(greenTexInfo.Offset.y, greenTexInfo.Offset.x);
                if (blueTexInfo != null)
                    blueTexInfo.Offset = new Vector2(blueTexInfo.Offset.y, blueTexInfo.Offset.x);

                if (maskTexInfo != null)
                    maskTexInfo.Scale = new Vector2(maskTexInfo.Scale.y, maskTexInfo.Scale.x);
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(gapTexInfo.Scale.y, gapTexInfo.Scale.x);
            }

            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        /// <summary>
        /// As TQ_2, with gap Scale (1, 0.333333) for a square main: main (2,2) gives a gap scale of
        /// about (2,6).
        /// </summary>
        public static void TQ_3(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
           TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            if (mainTexInfo.Size.x == mainTexInfo.Size.y)
            {
                if (maskTexInfo != null)
                    maskTexInfo.Scale = Vector2.one;
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(1.0f, 0.333333f);
            }
            else if (mainTexInfo.Size.x < mainTexInfo.Size.y)
            {
                if (redTexInfo != null)
                    redTexInfo.Offset = new Vector2(redTexInfo.Offset.y, redTexInfo.Offset.x);
                if (greenTexInfo != null)
                    greenTexInfo.Offset = new Vector2(greenTexInfo.Offset.y, greenTexInfo.Offset.x);
                if (blueTexInfo != null)
                    blueTexInfo.Offset = new Vector2(blueTexInfo.Offset.y, blueTexInfo.Offset.x);

                if (maskTexInfo != null)
                    maskTexInfo.Scale = new Vector2(maskTexInfo.Scale.y, maskTexInfo.Scale.x);
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(gapTexInfo.Scale.y, gapTexInfo.Scale.x);
            }

            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        /// <summary>
        /// As TQ_2, with gap Scale (1, 0.25) for a square main: main (2,2) gives gap scale (2,8).
        /// </summary>
        public static void TQ_4(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            if (mainTexInfo.Size.x == mainTexInfo.Size.y)
            {
                if (maskTexInfo != null)
                    maskTexInfo.Scale = Vector2.one;
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(1.0f, 1.0f / 4.0f);
            }
            else if (mainTexInfo.Size.x < mainTexInfo.Size.y)
            {
                if (redTexInfo != null)
                    redTexInfo.Offset = new Vector2(redTexInfo.Offset.y, redTexInfo.Offset.x);
                if (greenTexInfo != null)
                    greenTexInfo.Offset = new Vector2(greenTexInfo.Offset.y, greenTexInfo.Offset.x);
                if (blueTexInfo != null)
                    blueTexInfo.Offset = new Vector2(blueTexInfo.Offset.y, blueTexInfo.Offset.x);

                if (maskTexInfo != null)
                    maskTexInfo.Scale = new Vector2(maskTexInfo.Scale.y, maskTexInfo.Scale.x);
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(gapTexInfo.Scale.y, gapTexInfo.Scale.x);
            }

            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        /// <summary>
        /// Square main gets gap Scale (0.5,0.5), so the gap repeats double on both axes: main (2,2)
        /// gives (4,4).
        /// </summary>
        public static void SZQ_4(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            if (mainTexInfo.Size.x == mainTexInfo.Size.y)
            {
                if (maskTexInfo != null)
                    maskTexInfo.Scale = Vector2.one;
                if (gapTexInfo != null)
                    gapTexInfo.Scale = Vector2.one / 2.0f;
            }
            else if (mainTexInfo.Size.x < mainTexInfo.Size.y)
            {
                if (redTexInfo != null)
                    redTexInfo.Offset = new Vector2(redTexInfo.Offset.y, redTexInfo.Offset.x);
                if (greenTexInfo != null)
                    greenTexInfo.Offset = new Vector2(greenTexInfo.Offset.y, greenTexInfo.Offset.x);
                if (blueTexInfo != null)
                    blueTexInfo.Offset = new Vector2(blueTexInfo.Offset.y, blueTexInfo.Offset.x);

                if (maskTexInfo != null)
                    maskTexInfo.Scale = new Vector2(maskTexInfo.Scale.y, maskTexInfo.Scale.x);
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(gapTexInfo.Scale.y, gapTexInfo.Scale.x);
            }

            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        /// <summary>
        /// Square main gets gap Scale one third on both axes: main (2,2) gives a gap scale of about
        /// (6,6).
        /// </summary>
        public static void SZQ_9(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            if (mainTexInfo.Size.x == mainTexInfo.Size.y)
            {
                if (maskTexInfo != null)
                    maskTexInfo.Scale = Vector2.one;
                if (gapTexInfo != null)
                    gapTexInfo.Scale = Vector2.one * 0.333333f;
            }
            else if (mainTexInfo.Size.x < mainTexInfo.Size.y)
            {
                if (redTexInfo != null)
                    redTexInfo.Offset = new Vector2(redTexInfo.Offset.y, redTexInfo.Offset.x);
                if (greenTexInfo != null)
                    greenTexInfo.Offset = new Vector2(greenTexInfo.Offset.y, greenTexInfo.Offset.x);
                if (blueTexInfo != null)
                    blueTexInfo.Offset = new Vector2(blueTexInfo.Offset.y, blueTexInfo.Offset.x);

                if (maskTexInfo != null)
                    maskTexInfo.Scale = new Vector2(maskTexInfo.Scale.y, maskTexInfo.Scale.x);
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(gapTexInfo.Scale.y, gapTexInfo.Scale.x);
            }

            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        /// <summary>
        /// Square main gets gap Scale (0.25,0.25): main (2,2) gives gap scale (8,8).
        /// </summary>
        public static void SZQ_16(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            if (mainTexInfo.Size.x == mainTexInfo.Size.y)
            {
                if (maskTexInfo != null)
                    maskTexInfo.Scale = Vector2.one;
                if (gapTexInfo != null)
                    gapTexInfo.Scale = Vector2.one / 4.0f;
            }
            else if (mainTexInfo.Size.x < mainTexInfo.Size.y)
            {
                if (redTexInfo != null)
                    redTexInfo.Offset = new Vector2(redTexInfo.Offset.y, redTexInfo.Offset.x);
                if (greenTexInfo != null)
                    greenTexInfo.Offset = new Vector2(greenTexInfo.Offset.y, greenTexInfo.Offset.x);
                if (blueTexInfo != null)
                    blueTexInfo.Offset = new Vector2(blueTexInfo.Offset.y, blueTexInfo.Offset.x);

                if (maskTexInfo != null)
                    maskTexInfo.Scale = new Vector2(maskTexInfo.Scale.y, maskTexInfo.Scale.x);
                if (gapTexInfo != null)
                    gapTexInfo.Scale = new Vector2(gapTexInfo.Scale.y, gapTexInfo.Scale.x);
            }

            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        /// <summary>
        /// Runs QD, then overrides the mask scale with the same value on both axes. That value is
        /// half of mainTextureScale.x for a landscape main and half of .y for a portrait one; e.g.
        /// a landscape main with scale (4,2) gives mask scale (2,2). A square main keeps the mask
        /// scale QD set.
        /// </summary>
        public static void Single(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
           TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);

            if (mainTexInfo.Size.x > mainTexInfo.Size.y)
            {
                ShaderUtility.SetMaskScale(mat, Vector2.one * mat.mainTextureScale.x * 0.5f);
            }
            else if (mainTexInfo.Size.x < mainTexInfo.Size.y)
            {
                ShaderUtility.SetMaskScale(mat, Vector2.one * mat.mainTextureScale.y * 0.5f);
            }

            // QD has already called RepaintGap with false; this second call passes true.
            ShaderUtility.RepaintGap(mat, true);
        }

        //铺装算法总包
        public static void QD(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            // Main must go first: _SetMaskInfo and _SetGapInfo read mat.mainTextureScale. If
            // mainTexInfo or mesh is null the main step changes nothing, and mask and gap then
            // scale from whatever the material already held; they also read mainTexInfo.Size.
            if (mainTexInfo != null)
                _SetMainInfo(mat, mainTexInfo, mesh);
            // Colour channels compute their own tiling and do not depend on the main step; they
            // read mesh.parent, so mesh must be non-null with a parent whenever a channel info is
            // given.
            if (redTexInfo != null)
                _SetRedInfo(mat, mainTexInfo, redTexInfo, mesh);
            if (greenTexInfo != null)
                _SetGreenInfo(mat, mainTexInfo, greenTexInfo, mesh);
            if (blueTexInfo != null)
                _SetBlueInfo(mat, mainTexInfo, blueTexInfo, mesh);
            if (maskTexInfo != null)
                _SetMaskInfo(mat, mainTexInfo, maskTexInfo);
            if (gapTexInfo != null)
                _SetGapInfo(mat, mainTexInfo, gapTexInfo);

            // Every QD call ends with this false argument, including those made through the other
            // modes.
            ShaderUtility.RepaintGap(mat, false);
        }

        

        /// <summary>
        /// After QD, sets the caller's mask offset to zero and rewrites all mask properties from
        /// it. Unlike QD, this requires maskTexInfo to be non-null.
        /// </summary>
        public static void PH(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);


            maskTexInfo.Offset = Vector2.zero;
            _SetMaskInfo(mat, mainTexInfo, maskTexInfo);
        }

        /// <summary>
        /// Starts from HP's centred layout, then moves the main offset by -0.5 on x and the mask
        /// offset by (-0.25, +0.5). For main scale (2,2), HP's (-1,-1) becomes (-1.5,-1). Finally
        /// clears _HideMainTex and sets the three channel flags to 1.
        /// </summary>
        public static void HP01(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            HP(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
            // Must follow HP, which overwrites mainTextureOffset; calling it afterwards would
            // discard this shift.
            mat.mainTextureOffset = new Vector2(mat.mainTextureOffset.x - 0.5f, mat.mainTextureOffset.y);

            Vector2 maskOffset = ShaderUtility.GetMaskOffset(mat);
            ShaderUtility.SetMaskOffset(mat, new Vector2(maskOffset.x - 0.25f, maskOffset.y + 0.5f));
            mat.SetFloat("_HideMainTex", 0f);
            //红通道不做显示
            mat.SetFloat("_HideRedTex", 1f);
            mat.SetFloat("_HideGreenTex", 1f);
            mat.SetFloat("_HideBlueTex", 1f);
        }

        /// <summary>
        /// After HP, moves only the mask offset up by 0.5, clears the main and red flags, and sets
        /// the green and blue flags to 1.
        /// </summary>
        public static void HP02(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            HP(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);

            Vector2 maskOffset = ShaderUtility.GetMaskOffset(mat);
            ShaderUtility.SetMaskOffset(mat, new Vector2(maskOffset.x, maskOffset.y + 0.5f));
            mat.SetFloat("_HideMainTex", 0f);
            mat.SetFloat("_HideRedTex", 0f);
            mat.SetFloat("_HideGreenTex", 1f);
            mat.SetFloat("_HideBlueTex", 1f);
        }

        /// <summary>
        /// The local green parameter is pointed at the red info, so QD loads the red texture,
        /// scale, offset and rotation into the green slot. The method then shifts the main offset x
        /// by -0.5 and the mask offset x by -0.25, and clears only the main and green flags. The
        /// caller's variables are unaffected.
        /// </summary>
        public static void HP03(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            greenTexInfo = redTexInfo;

            HP(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
            mat.mainTextureOffset = new Vector2(mat.mainTextureOffset.x - 0.5f, mat.mainTextureOffset.y);

            Vector2 maskOffset = ShaderUtility.GetMaskOffset(mat);
            ShaderUtility.SetMaskOffset(mat, new Vector2(maskOffset.x - 0.25f, maskOffset.y));
            mat.SetFloat("_HideMainTex", 0f);
            mat.SetFloat("_HideRedTex", 1f);
            mat.SetFloat("_HideGreenTex", 0f);
            mat.SetFloat("_HideBlueTex", 1f);
        }

        /// <summary>
        /// The blue slot receives the red info; the offsets stay as HP left them, and only the main
        /// and blue flags are cleared.
        /// </summary>
        public static void HP04(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            blueTexInfo = redTexInfo;
            HP(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
            mat.SetFloat("_HideMainTex", 0f);
            mat.SetFloat("_HideRedTex", 1f);
            mat.SetFloat("_HideGreenTex", 1f);
            mat.SetFloat("_HideBlueTex", 0f);
        }

        /// <summary>
        /// The green slot receives the red info and the red slot the main info. The red channel
        /// therefore shows the main texture, and _DataExchange compares main with itself, so no 90°
        /// turn is added. QD still assigns the main texture, but its hide flag is set to 1.
        /// </summary>
        public static void HP05(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
           TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            // Order matters: green must take red before red is overwritten with main, otherwise
            // both slots would hold the main info.
            greenTexInfo = redTexInfo;
            redTexInfo = mainTexInfo;

            HP(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
            mat.SetFloat("_HideMainTex", 1f);
            mat.SetFloat("_HideRedTex", 0f);
            mat.SetFloat("_HideGreenTex", 0f);
            mat.SetFloat("_HideBlueTex", 1f);
        }

        //#7 HP(前提是一大块方形瓷砖平铺，要有一块红色,一块绿色完全覆盖，一块蓝色)
        public static void HP07(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            // After HP, centres the main texture the way HP centres the mask, using offset = 0.5 -
            // scale / 2 per axis. For scale (2,2) this gives (-0.5,-0.5) instead of HP's (-1,-1).
            HP(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
            Vector2 mainScale = mat.mainTextureScale;
            mat.mainTextureOffset = new Vector2(0.5f - mainScale.x * 0.5f, 0.5f - mainScale.y * 0.5f);
        }

        /// <summary>
        /// Common base of the HP variants. After QD, the main offset becomes -scale / 2, e.g. scale
        /// (2,3) gives (-1,-1.5). The mask offset becomes 0.5 - maskScale / 2, e.g. mask scale
        /// (4,4) gives (-1.5,-1.5). All four hide flags are cleared, so the variants must call HP
        /// before their own SetFloat calls.
        /// </summary>
        public static void HP(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);

            Vector2 mainScale = mat.mainTextureScale;
            // Read back from the material after QD, so the centring uses the scale _SetMaskInfo
            // just wrote.
            Vector2 maskScale = ShaderUtility.GetMaskScale(mat);

            mat.mainTextureOffset = mainScale * -0.5f;
            ShaderUtility.SetMaskOffset(mat, new Vector2(0.5f - maskScale.x * 0.5f, 0.5f - maskScale.y * 0.5f));

            mat.SetFloat("_HideMainTex", 0f);
            mat.SetFloat("_HideRedTex", 0f);
            mat.SetFloat("_HideGreenTex", 0f);
            mat.SetFloat("_HideBlueTex", 0f);
        }

        //硬纹
        public static void YX(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            // Plain pass-through to QD, with no aspect adjustment or follow-up step.
            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        #region 图片
        /// <summary>
        /// Assigns only the main texture; scale, offset, channel, mask and gap settings stay as
        /// they were. Every other argument is ignored, and mainTexInfo must be non-null.
        /// </summary>
        public static void Door(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
         TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            mat.mainTexture = mainTexInfo.Texture;
        }
        //图片退化铺装
        public static void Image(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
            TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            // After QD, recomputes the main offset as 0.5 - scale * offset per axis; scale (2,2)
            // with offset (0.25,0.25) gives (0,0).
            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);

            Vector2 mainScale = mat.mainTextureScale;
            // Captured before the assignment below overwrites the material's offset.
            Vector2 originalMainOffset = mat.mainTextureOffset;
            mat.mainTextureOffset = new Vector2(0.5f - mainScale.x * originalMainOffset.x, 0.5f - mainScale.y * originalMainOffset.y);
        }

        //拉间柱铺装
        public static void LJZ(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
          TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            // Plain pass-through to QD.
            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
        }

        //阳角铺装
        public static void YJZ(Material mat, TextureInfo maskTexInfo, TextureInfo gapTexInfo,
         TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, Transform mesh)
        {
            QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);

            // Replaces the green scale QD computed with four times the main scale, e.g. (2,2)
            // gives (8,8); the green offset and rotation from QD stay.
            ShaderUtility.SetGreenScale(mat, mat.mainTextureScale * 4);
        }

        #endregion

        //设置主图信息
        static void _SetMainInfo(Material mat, TextureInfo texInfo, Transform mesh)
        {
            if (texInfo == null)
                return;

            if (mesh == null)
                return;

            // Reached only with a non-null info and mesh; the code below also needs mesh.parent.
            float tilingX = 0.0f;
            float tilingY = 0.0f;

            // Generated mesh parts are recognised by their parent's name; their tiling comes from
            // the part's geometry rather than the fixed 800 reference.
            if (mesh.parent.name.Contains(AppConfig.MeshRootName))
            {
                //第一步：判断不同的mesh块拆成不同的纹理，必须根据传入纹理的图片的长宽比求不同mesh块的宽
                tilingX = CheckMeshTextureInfo(texInfo, mesh).x;
                // The second call repeats the whole computation, including any
                // ResetMeshPartTextureInfo side effect on a sibling material.
                tilingY = CheckMeshTextureInfo(texInfo, mesh).y;
            }
            else {
                // Plain surface tiling is 800 / pixel size, with 1 for a zero size; size (400,200)
                // gives (2,4).
                tilingX = texInfo.Size.x != 0.0f ? _TILING_FACTOR / texInfo.Size.x : 1.0f;
                tilingY = texInfo.Size.y != 0.0f ? _TILING_FACTOR / texInfo.Size.y : 1.0f;
            }
            //第二步： 将计算tilling值计算好，不管是mesh|Tile，哪个tilling都是除以图片的宽高分别对应贴图的长宽

            Vector2 mainTiling = _ExchangeTiling(mat, tilingX, tilingY, texInfo.Rotation);

            mat.mainTexture = texInfo.Texture;
            // Only a Scale equal to (0,0) selects the computed tiling; any other stored Scale is
            // used as is.
            mat.mainTextureScale = texInfo.Scale != default(Vector2) ? texInfo.Scale : mainTiling;
            // The offset is copied without any rotation or aspect adjustment.
            mat.mainTextureOffset = texInfo.Offset;
        }

        //重塑红通道信息
        static void _SetRedInfo(Material mat, TextureInfo mainTexInfo, TextureInfo texInfo, Transform mesh)
        {
            if (texInfo == null)
                return;

            // Here the mesh test only switches the reference from 800 to 1000; the part's geometry
            // is not consulted as it is for the main texture.
            bool isMesh = false;
            //是否是 mesh 模型
            if (mesh.parent.name.Contains(AppConfig.MeshRootName))
            {
                isMesh = true;
            }

            // May swap the tiling axes and report a 90° delta when this texture's orientation
            // differs from the main texture's.
            ExchangeInfo dataInfo = _DataExchange(mainTexInfo, texInfo, isMesh);
            // The blend uses only texInfo.Rotation; the 90° delta from _DataExchange is added to
            // the shader rotation below instead.
            Vector2 mainTiling = _ExchangeTiling(mat, dataInfo.Tiling.x, dataInfo.Tiling.y, texInfo.Rotation);

            ShaderUtility.SetRedTexture(mat, texInfo.Texture);
            ShaderUtility.SetRedScale(mat, texInfo.Scale != default(Vector2) ? texInfo.Scale : mainTiling);
            ShaderUtility.SetRedOffset(mat, texInfo.Offset);
            // With a swap, a stored rotation of 30 is written as 120.
            ShaderUtility.SetRedRotation(mat, texInfo.Rotation + dataInfo.DeltaRotation);
        }

        //重塑绿通道信息
        static void _SetGreenInfo(Material mat, TextureInfo mainTexInfo, TextureInfo texInfo, Transform mesh)
        {
            if (texInfo == null)
                return;

            // Mirrors _SetRedInfo for the green slot, including the mesh.parent read, so mesh must
            // be non-null here too.
            bool isMesh = false;
            //是否是 mesh 模型
            if (mesh.parent.name.Contains(AppConfig.MeshRootName))
            {
                isMesh = true;
            }
            //数据换算
            ExchangeInfo dataInfo = _DataExchange(mainTexInfo, texInfo, isMesh);
            Vector2 mainTiling = _ExchangeTiling(mat, dataInfo.Tiling.x, dataInfo.Tiling.y, texInfo.Rotation);

            ShaderUtility.SetGreenTexture(mat, texInfo.Texture);
            ShaderUtility.SetGreenScale(mat, texInfo.Scale != default(Vector2) ? texInfo.Scale : mainTiling);
            ShaderUtility.SetGreenOffset(mat, texInfo.Offset);
            // The shader rotation includes the 90° delta while the tiling blend above did not.
            ShaderUtility.SetGreenRotation(mat, texInfo.Rotation + dataInfo.DeltaRotation);

        }

        //重塑蓝通道信息
        static void _SetBlueInfo(Material mat, TextureInfo mainTexInfo, TextureInfo texInfo, Transform mesh)
        {
            if (texInfo == null)
                return;

            // Mirrors _SetRedInfo for the blue slot.
            bool isMesh = false;
            //是否是 mesh 模型
            if (mesh.parent.name.Contains(AppConfig.MeshRootName))
            {
                isMesh = true;
            }
            //数据换算
            ExchangeInfo dataInfo = _DataExchange(mainTexInfo, texInfo, isMesh);
            Vector2 mainTiling = _ExchangeTiling(mat, dataInfo.Tiling.x, dataInfo.Tiling.y, texInfo.Rotation);

            ShaderUtility.SetBlueTexture(mat, texInfo.Texture);
            ShaderUtility.SetBlueScale(mat, texInfo.Scale != default(Vector2) ? texInfo.Scale : mainTiling);
            ShaderUtility.SetBlueOffset(mat, texInfo.Offset);
            ShaderUtility.SetBlueRotation(mat, texInfo.Rotation + dataInfo.DeltaRotation);
        }

        //设置分割信息
        static void _SetMaskInfo(Material mat, TextureInfo mainTexInfo, TextureInfo texInfo)
        {
            if (texInfo == null)
                return;

            ShaderUtility.SetMaskTexture(mat, texInfo.Texture);
            // A portrait main texture turns the mask by an extra 90°, using the same portrait test
            // as the GZP-style modes; square and landscape mains keep the stored rotation.
            ShaderUtility.SetMaskRotation(mat, mainTexInfo.Size.x >= mainTexInfo.Size.y ? texInfo.Rotation : texInfo.Rotation + 90f);
            // The mask scale is mainTextureScale / texInfo.Scale per axis, so the main step must
            // run first; main (2,2) with Scale (0.5,1) gives (4,2). A zero Scale component gives
            // an infinite or NaN value under float division.
            ShaderUtility.SetMaskScale(mat, new Vector2(mat.mainTextureScale.x / texInfo.Scale.x, mat.mainTextureScale.y / texInfo.Scale.y));
            ShaderUtility.SetMaskOffset(mat, texInfo.Offset);
        }

        //设置接缝信息
        static void _SetGapInfo(Material mat, TextureInfo mainTexInfo, TextureInfo texInfo)
        {
            if (texInfo == null)
                return;

            ShaderUtility.SetGapTexture(mat, texInfo.Texture);
            // Same division as the mask: main (2,2) with a TQ_2 gap Scale of (1,0.5) gives (2,4).
            ShaderUtility.SetGapScale(mat, new Vector2(mat.mainTextureScale.x / texInfo.Scale.x, mat.mainTextureScale.y / texInfo.Scale.y));
            ShaderUtility.SetGapOffset(mat, texInfo.Offset);
            // Same portrait rule as the mask; the order of these four setters does not affect one
            // another.
            ShaderUtility.SetGapRotation(mat, mainTexInfo.Size.x >= mainTexInfo.Size.y ? texInfo.Rotation : texInfo.Rotation + 90f);
        }

        //平铺计算
        static Vector2 _ExchangeTiling(Material mat, float xTiling, float yTiling, float channelRotation)
        {
            // The sum is measured in quarter turns below, with its sign dropped by Mathf.Abs.
            float globalRotation = ShaderUtility.GetGlobalRotation(mat);
            float deltaRotation = globalRotation + channelRotation;
            float finalRotation = Mathf.Abs(deltaRotation / 90.0f);

            string[] values = finalRotation.ToString().Split('.');
            // A whole number of quarter turns (no '.' in the text) gives 0 for even and 1 for odd
            // counts, so 90° gives 1 and 180° gives 0. Otherwise the integer digits are replaced
            // by "0" in the text and parsed back, so 1.5 (135°) gives 0.5.
            float lerp = values.Length > 1 ? float.Parse(finalRotation.ToString().Replace(values[0], "0")) : finalRotation % 2f;
            // Mathf.Lerp clamps t to [0,1]: t = 1 swaps the axes and 0.5 averages them, so (2,4)
            // becomes (4,2) at 90° and (3,3) at 45°.
            float fx = Mathf.Lerp(xTiling, yTiling, lerp);
            float fy = Mathf.Lerp(yTiling, xTiling, lerp);

            return new Vector2(fx, fy);
        }

        //数据处理
        static ExchangeInfo _DataExchange(TextureInfo mainTexInfo, TextureInfo texInfo, bool isMesh)
        {
            float tilingX, tilingY;

            //是mesh模型？
            if (isMesh == false)
            {
                // A null info or a zero size component falls back to 1; otherwise 800 / size, so
                // width 400 gives 2.
                tilingX = texInfo != null && texInfo.Size.x != 0.0f ? _TILING_FACTOR / texInfo.Size.x : 1.0f;
                tilingY = texInfo != null && texInfo.Size.y != 0.0f ? _TILING_FACTOR / texInfo.Size.y : 1.0f;
            }
            else//是mesh类型的
            {
                // Mesh parts use 1000 / size, so width 500 gives 2.
                tilingX = texInfo != null && texInfo.Size.x != 0.0f ? _MESHTILING_FACTOR / texInfo.Size.x : 1.0f;
                tilingY = texInfo != null && texInfo.Size.y != 0.0f ? _MESHTILING_FACTOR / texInfo.Size.y : 1.0f;
            }

            float deltaRotation = 0f;

            if (mainTexInfo != null && texInfo != null)
            {
                // Swaps when main is landscape or square and this texture is portrait, or when
                // main is portrait and this texture is landscape (&& binds before ||). A square
                // texture never swaps against a portrait main. Example off-mesh: main (600,300)
                // and texture (200,400) turn (4,2) into (2,4).
                if (mainTexInfo.Size.x >= mainTexInfo.Size.y && texInfo.Size.x < texInfo.Size.y ||
                    mainTexInfo.Size.x < mainTexInfo.Size.y && texInfo.Size.x > texInfo.Size.y)
                {
                    float exchange = tilingX;
                    tilingX = tilingY;
                    tilingY = exchange;

                    // Lets the caller rotate the channel by 90° in addition to the swapped tiling.
                    deltaRotation = 90.0f;
                }
            }

            return new ExchangeInfo(tilingX, tilingY, deltaRotation);
        }

        /// <summary>
        /// Picks tiling for a generated mesh part by the Transform's own name, reading the
        /// DMGenerator on its parent, which must exist. Border parts use the inner size, corners
        /// the border width, both times 1000. The plane uses either the texture size or the inner
        /// size, depending on the area type. Any other name logs and returns (0,0), which
        /// _SetMainInfo then uses unless texInfo.Scale is set.
        /// </summary>
        static Vector2 CheckMeshTextureInfo(TextureInfo texInfo, Transform t)
        {
            Vector2 _factor = Vector2.zero;//传回的计算好的x和y的tilling

            DMGenerator dmGenerator = t.parent.GetComponent<DMGenerator>();
            float width, height;//平铺需要的width和height
            if (t.name == AppConfig.MeshBorder)
            {//border
                width = dmGenerator.GetInnerSize().x * _MESHTILING_FACTOR;
                height = dmGenerator.GetInnerSize().y * _MESHTILING_FACTOR;
                _factor = CheckMeshTextureSize(texInfo, width, height, 2);
                // Type 2 makes ResetMeshPartTextureInfo update the sibling corner, so texturing a
                // border also rescales the corner's shared material.
                ResetMeshPartTextureInfo(t, 2);
                return _factor;
            }
            else if (t.name == AppConfig.MeshCorner)
            {//corner
                // The border width serves as both sides of the corner.
                width = dmGenerator.BorderWidth * _MESHTILING_FACTOR;
                _factor = CheckMeshTextureSize(texInfo, width, width, 3);
                return _factor;

            }
            else if (t.name == AppConfig.MeshPlane)
            {
                //plane //面板类型选择的是3.1 或 3.2的特殊处理，把图片高度长度直接赋值到平铺值上，根据图片比例，模型本身会锁住图片平铺值
                int type = 0;
                if (dmGenerator.MeshAreaType == DMGenerator.AreaType.PlaneAndBDX_1 || dmGenerator.MeshAreaType == DMGenerator.AreaType.PlaneAndBDX_2)
                {
                    // For these two area types the texture size itself is the extent, and type 4
                    // divides it by the same size, giving tiling (1,1) for non-zero sizes.
                    width = texInfo.Size.x;
                    height = texInfo.Size.y;
                    type = 4;
                    // Type 1 targets the sibling border part.
                    ResetMeshPartTextureInfo(t, 1);//通知border纹理的重新计算
                }
                else
                {
                    width = dmGenerator.GetInnerSize().x * _MESHTILING_FACTOR;
                    height = dmGenerator.GetInnerSize().y * _MESHTILING_FACTOR;
                    type = 1;
                }

                _factor = CheckMeshTextureSize(texInfo, width, height, type);
                return _factor;

            }
            else
            {
                //二级面
                Debug.Log("进入了这里，无语了!");
                // Returning (0,0) means zero tiling reaches _ExchangeTiling and, unless Scale is
                // set, mainTextureScale.
                return _factor;
            }
        }
        /// <summary>
        /// Converts a part extent into tiling as edge / texture size per axis, with 1 for a zero
        /// size. Plane and corner use 1000 as the edge, so size (500,250) gives (2,4). Border uses
        /// the texture size, giving (1,1), and type 4 uses the passed width and height. Any other
        /// type leaves the edges at 0 and gives (0,0) for non-zero sizes.
        /// </summary>
        static Vector2 CheckMeshTextureSize(TextureInfo texInfo, float width, float height, int type)
        {
            //1-plane|2border|3-corner|4Plane(3.1 or 3.2)
            float edgeWidth = 0;
            float edgeHeight = 0;
            switch (type)
            {
                case 1://plane
                    if (width >= texInfo.Size.x)
                    {
                        width = texInfo.Size.x;
                    }
                    if (height >= texInfo.Size.y)
                    {
                        height = texInfo.Size.y;
                    }

                    edgeWidth = _MESHTILING_FACTOR;
                    edgeHeight = _MESHTILING_FACTOR;
                    break;
                case 2://border
                    edgeWidth = texInfo.Size.x;
                    edgeHeight = texInfo.Size.y;
                    break;
                case 3://corner
                    edgeWidth = _MESHTILING_FACTOR;
                    edgeHeight = _MESHTILING_FACTOR;
                    break;
                case 4:
                    //平铺比
                    edgeWidth = width;
                    edgeHeight = height;
                    break;
            }

            // Tiling per axis is computed from edgeWidth and edgeHeight, not from the width and
            // height arguments.
            float tilingX = texInfo.Size.x != 0.0f ? edgeWidth / texInfo.Size.x : 1.0f;
            float tilingY = texInfo.Size.y != 0.0f ? edgeHeight / texInfo.Size.y : 1.0f;
            Vector2 factor = new Vector2(tilingX, tilingY);
            return factor;
        }

        //指定border或者corner的 纹理重新计算
        static void ResetMeshPartTextureInfo(Transform t, int type)
        {//只用来重新计算产品属性 1-border 2-corner
            // Rescales a sibling part's shared material from the first product recorded for it in
            // the room scene data. Any type other than 1 selects the corner. Since sharedMaterial
            // is changed, every renderer using that material is affected.
            string partName = string.Empty;
            float maxValue = 0;
            float factor = 0f;
            if (type == 1)
            {
                partName = AppConfig.MeshBorder;
            }
            else
            {
                partName = AppConfig.MeshCorner;
            }
            // The sibling is found by name under the same parent and must exist; a missing
            // MeshFilter, material or main texture skips the update.
            Transform tBorder = t.parent.Find(partName);
            MeshFilter mf = tBorder.GetComponent<MeshFilter>();
            if (mf != null)
            {

                Material _mat = tBorder.GetComponent<Renderer>().sharedMaterial;
                if (_mat != null && _mat.mainTexture != null)
                {
                    // Looked up by the parent's name and the sibling's name; only the first entry
                    // of NewProductList is used.
                    RoomSceneSchemeModel mi = RoomSceneInfo.FindMeshInfoByName(t.parent.name, tBorder.name);
                    if (mi != null && mi.NewProductList != null && mi.NewProductList.Count > 0)
                    {
                        int index = mi.NewProductList[0].index;
                        string id = mi.NewProductList[0].good.id;
                        int w = 0;
                        int h = 0;
                        // Index 0 takes the size from the product's horizontal and vertical
                        // strings, and int.Parse throws on non-numeric text. Other values index
                        // into the cull picture list for the product id; w and h stay 0 if that
                        // list is null or empty.
                        if (index == 0)
                        {//适配
                            w = int.Parse(mi.NewProductList[0].good.horizontal);
                            h = int.Parse(mi.NewProductList[0].good.vertical);
                        }
                        else
                        {//铺装
                            // The same index that chose this branch is used as the list position,
                            // so it must be within the list's range.
                            List<CullPictureInfo> cullpiclist = CullPictureInfoManager.FindListById(id);
                            if (cullpiclist != null && cullpiclist.Count > 0)
                            {
                                w = cullpiclist[index].width;
                                h = cullpiclist[index].height;
                            }
                        }

                        // Border: each numerator equals its size, so the scale is (1,1) for
                        // non-zero w and h. Corner: 1000 / size, so 500×250 gives (2,4).
                        if (type == 1)
                        {
                            maxValue = w;
                            factor = h;
                        }
                        else
                        {
                            maxValue = _MESHTILING_FACTOR;
                            factor = _MESHTILING_FACTOR;
                        }


                        // The main texture scale and the gap scale receive the same value.
                        _mat.mainTextureScale = new Vector2(maxValue / w, factor / h);
                        ShaderUtility.SetGapScale(_mat, new Vector2(maxValue / w, factor / h));
                    }
                }
            }
        }

    }
}
