/*
 * Builds a one-quad mesh that shows a sprite's rectangle from its texture. EditorInit makes sure a
 * Mesh exists, and Init then derives the corner UVs, pixel size and pivot offset from the sprite
 * rect. mQuad turns these into vertices, UVs, colors and two triangles, and InitQuad copies the
 * result into the mesh. The UVs are also kept in intUvs, which FlipX, FlipY and FlipXY rearrange
 * using tempUvs as their base, and InitShaderUV derives extra UV channels from intUvs.
 */
using UnityEngine;
using System.Collections.Generic;


namespace FireBird {
	[RequireComponent(typeof (MeshFilter))]
	[RequireComponent(typeof (MeshRenderer))]
	public class TileSpriteQuad : BaseMonoBehaviour {
		[HideInInspector]
		public int instanceid;
		public Sprite currentSprite;
		public Color vertColor = Color.white;
		[HideInInspector]
		public int orderInLayer;
		[HideInInspector]
		public float spriteScaleFactor = 1.0f;
		[HideInInspector]
		public string sortingLayer = string.Empty;
		[HideInInspector]
		public bool roll;
		[HideInInspector]
		public bool flipx;
		[HideInInspector]
		public bool flipy;
		[HideInInspector]
		public float gapUvx;
		[HideInInspector]
		public float gapUvy;
		[HideInInspector]
		public Mesh mesh;
		MeshFilter meshFilter;
		Vector2[] uvs = new Vector2[4];
		Vector2 texSize;
		Vector2 texPivot;
		List<Vector3> curVerts = new List<Vector3>();
		List<Vector4> curDirs = new List<Vector4>();
		List<Vector2> curUvs = new List<Vector2>();
		List<Color> curColors = new List<Color>();
		List<int> curTri = new List<int>();
		Vector3[] tempVerts;
		[SerializeField,HideInInspector]
		Vector2[] tempUvs;
		Vector4[] tempDirs;
		Color[] tempColors;
		int[] tempTri;
		[HideInInspector]
		public Vector3[] intVerts;
		[HideInInspector]
		public Vector2[] intUvs;

		protected override void mStart(){
			base.mStart ();
		}

		/// <summary>
		/// A new Mesh is made when none is assigned or when the object is active in the hierarchy,
		/// so an inactive object keeps the mesh it already has.
		/// </summary>
		public void EditorInit() {
			if(mesh == null || gameObject.activeInHierarchy) {
				mesh = new Mesh();
			}
			Init();
		}

		void Init() {
			// The lists start empty on each call because mQuad appends to them; reused lists would
			// stack a second quad onto the first.
			curVerts = new List<Vector3>();
			curDirs = new List<Vector4>();
			curUvs = new List<Vector2>();
			curColors = new List<Color>();
			curTri = new List<int>();

			if(currentSprite == null){
				Debug.LogError(" missing sprite");
				return ;
			}

			// sharedMaterial is the material asset itself, so every renderer that uses it also
			// gets this texture.
			GetComponent<Renderer>().sharedMaterial.mainTexture = currentSprite.texture;
			meshFilter = GetComponent<MeshFilter>();
			if(meshFilter != null){
				meshFilter.sharedMesh=mesh;
				// Corner order is 0 bottom-left, 1 top-right, 2 bottom-right, 3 top-left, matching
				// mQuad's vertices. For example, a 32x32 rect at (32,0) on a 128x64 texture gives
				// uvs[0]=(0.25,0) and uvs[1]=(0.5,0.5).
				uvs[0]=new Vector2(currentSprite.rect.x/currentSprite.texture.width,currentSprite.rect.y/currentSprite.texture.height);
				uvs[2]=new Vector2((currentSprite.rect.x + currentSprite.rect.width)/currentSprite.texture.width,currentSprite.rect.y/currentSprite.texture.height);
				uvs[1]=new Vector2((currentSprite.rect.x + currentSprite.rect.width)/currentSprite.texture.width,(currentSprite.rect.y + currentSprite.rect.height)/currentSprite.texture.height);
				uvs[3]=new Vector2(currentSprite.rect.x/currentSprite.texture.width,(currentSprite.rect.y + currentSprite.rect.height)/currentSprite.texture.height);
				texSize = new Vector2(currentSprite.rect.width,currentSprite.rect.height);
				// This is the pixel offset from the pivot to the rect centre. A 32x32 sprite
				// pivoted at (16,16) gives (0,0), while a pivot at (0,0) gives (16,16), which puts
				// the bottom-left corner at the origin.
				texPivot=-new Vector2(currentSprite.pivot.x,currentSprite.pivot.y) + 0.5f*texSize;

				// Any comma in the sprite name turns the quad 90 degrees about Z.
				if(currentSprite.name.Contains(",")){
					roll=true;
				}else{
					roll=false;
				}
				InitQuad();
			}
		}

		void InitQuad() {
			mQuad _mquadgen = new mQuad();
			_mquadgen.InitQuad(roll,ref curVerts,ref curUvs,ref curTri,uvs,ref curColors,vertColor,texSize,spriteScaleFactor,texPivot);

			tempVerts = new Vector3[curVerts.Count];
			tempUvs = new Vector2[curUvs.Count];
			tempTri = new int[curTri.Count];
			tempDirs = new Vector4[curDirs.Count];
			tempColors = new Color[curColors.Count];
			for(int i=0;i<tempVerts.Length;i++){
				tempVerts[i] = curVerts[i];
			}
			for(int i=0;i<tempUvs.Length;i++){
				tempUvs[i] = curUvs[i];
			}
			for(int i=0;i<tempTri.Length;i++){
				tempTri[i] = curTri[i];
			}
			for(int i=0;i<tempDirs.Length;i++){
				tempDirs[i] = curDirs[i];
			}
			for(int i=0;i<tempColors.Length;i++){
				tempColors[i] = curColors[i];
			}
			// Vertices are assigned before triangles so that indices 0 to 3 refer to vertices that
			// already exist.
			mesh.vertices = tempVerts;
			mesh.uv = tempUvs;
			mesh.triangles = tempTri;
			mesh.tangents = tempDirs;
			mesh.colors = tempColors;
			// intUvs and tempUvs are the same array here, and the flips build new arrays, so
			// tempUvs keeps the unflipped UVs.
			intUvs = tempUvs;
		}

		public void ChangeVertColor(Color col) {
			vertColor = col;
			// mesh.colors returns a copy, so the edited array must be assigned back.
			Color[] tempcols = mesh.colors;
			for(int i=0;i<tempcols.Length;i++){
				tempcols[i] = vertColor;
			}
			mesh.colors = tempcols;
		}

		/// <summary>
		/// Every vertex gets the same values: uv2 is corner 0, uv3 is the span to corner 1, and uv4
		/// is corner 1. Unflipped UVs (0.25,0) and (0.5,0.5) give uv3=(0.25,0.5).
		/// </summary>
		public void InitShaderUV() {
			Vector2[] uv2s = new Vector2[4];
			Vector2[] uv3s = new Vector2[4];
			Vector2[] sizes = new Vector2[4];
			for(int i=0;i<4;i++) {
				Vector2 tempuv0 = intUvs[0];
				uv2s[i] = tempuv0;
				uv3s[i] = intUvs[1]-tempuv0;
				sizes[i] = intUvs[1];
			}
			mesh.uv2 = uv2s;
			mesh.uv3 = uv3s;
			mesh.uv4 = sizes;
		}
		#region tempusefor editor
		/// <summary>
		/// This makes the current, possibly flipped, intUvs the new base for later flips.
		/// </summary>
		public void ResetTempUvs() {
			tempUvs = intUvs;
		}
		public void FlipY(bool _flip) {
			if(tempUvs == null)
				return ;
			// Swapping 0 with 3 and 1 with 2 flips vertically; only intUvs changes, not the mesh.
			if(_flip) {
				Vector2[] tempuvs = new Vector2[4];
				tempuvs[0]=tempUvs[3];tempuvs[3]=tempUvs[0];
				tempuvs[1]=tempUvs[2];tempuvs[2]=tempUvs[1];
				intUvs=tempuvs;
			}else{
				intUvs = tempUvs;
			}
		}
		public void FlipX(bool _flip) {
			if(tempUvs == null)
				return ;
			// Swapping 0 with 2 and 1 with 3 flips horizontally.
			if(_flip) {
				Vector2[] tempuvs = new Vector2[4];
				tempuvs[0]=tempUvs[2];tempuvs[2]=tempUvs[0];
				tempuvs[1]=tempUvs[3];tempuvs[3]=tempUvs[1];
				intUvs=tempuvs;
			}else{
				intUvs = tempUvs;
			}
		}
		public void FlipXY() {
			if(tempUvs == null)
				return ;
			// A vertical flip followed by a horizontal swap gives [t1,t0,t3,t2], a 180-degree turn
			// in which bottom-left takes the top-right UV.
			FlipY(true);
			Vector2[] tempuvs = new Vector2[4];
			tempuvs[0]=intUvs[2];tempuvs[2]=intUvs[0];
			tempuvs[1]=intUvs[3];tempuvs[3]=intUvs[1];
			intUvs=tempuvs;
		}
		#endregion
	}

	/// <summary>
	/// Computes the four corners of one quad and appends them, with their UVs, colors and
	/// triangles, to caller-owned lists.
	/// </summary>
	public class mQuad{

		private Vector2 _textureSize;
		private Vector2 _pivot;
		private Vector3[] localVerts = new Vector3[4];

		public mQuad(){}

		public void InitQuad(bool roll,ref List<Vector3> meshVerts,ref List<Vector2> meshUvs,ref List<int> meshTri,Vector2[] addUvs,ref List<Color> meshColors,Color verColor, Vector2 textureSize, float size, Vector2 pivot) {
			// Pixel sizes are scaled by the factor, and initPos then divides by 100, giving 100
			// pixels per unit.
			_textureSize = textureSize*size;
			_pivot = pivot * size;

			initPos(roll);
			for(int i=0;i<4;i++){
				meshVerts.Add(localVerts[i]);
				meshUvs.Add(addUvs[i]);
				meshColors.Add(verColor);
			}

			// Offsets from Count let several quads share the lists; the triangles are (0,1,2) and
			// (1,0,3).
			meshTri.Add(meshVerts.Count - 4);
			meshTri.Add(meshVerts.Count - 3);
			meshTri.Add(meshVerts.Count - 2);
			meshTri.Add(meshVerts.Count - 3);
			meshTri.Add(meshVerts.Count - 4);
			meshTri.Add(meshVerts.Count - 1);
		}
		
		private void initPos(bool roll){
			// A 32x32 texture with scale 1 and pivot (0,0) gives corners at plus or minus 0.16.
			localVerts[0] = new Vector3(-0.5f*_textureSize.x/100f,-0.5f*_textureSize.y/100f,0) + new Vector3(_pivot.x/100f, _pivot.y/100f, 0);
			localVerts[1] = new Vector3(0.5f*_textureSize.x/100f,0.5f*_textureSize.y/100f,0) + new Vector3(_pivot.x/100f, _pivot.y/100f, 0);
			localVerts[2] = new Vector3(0.5f*_textureSize.x/100f,-0.5f*_textureSize.y/100f,0)+ new Vector3(_pivot.x/100f, _pivot.y/100f, 0);
			localVerts[3] = new Vector3(-0.5f*_textureSize.x/100f,0.5f*_textureSize.y/100f,0)+ new Vector3(_pivot.x/100f, _pivot.y/100f, 0);

			// The rotation is about the local origin, which is the sprite's pivot point.
			Quaternion q = Quaternion.Euler(new Vector3(0,0,0));
			if(roll){
				q = Quaternion.Euler(new Vector3(0,0,90));
			}
			Matrix4x4 m = Matrix4x4.TRS(new Vector3(0,0,0),q,new Vector3(1,1,1));
			for(int i=0;i<localVerts.Length;i++){
				localVerts[i] = m.MultiplyPoint3x4(localVerts[i]);
			}
		}
	}
}
