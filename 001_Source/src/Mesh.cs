/*
 * Wraps an XNA Model with a world transform (position, scale, rotation in degrees) plus per-bone
 * scale, rotation and translation offsets and per-mesh visibility flags. setModel or loadFromFile
 * must run before the part arrays exist. They size the arrays from the model's counts and snapshot
 * each bone's transform. Rendering rebuilds each bone as offset times snapshot, draws attached
 * child meshes first and then this model's own meshes. Each child's world matrix is overwritten
 * from the parent's bone on every render, so a child's own position and rotation settings do not
 * survive the next parent draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Design;
namespace SynoRel
{
	public class Mesh
	{
		/// <summary>
		/// Bone-indexed arrays (translations, scales, rotations, original state) have length
		/// Bones.Count; bMeshPartVisible is indexed by mesh and has length Meshes.Count, so the two
		/// index spaces must not be mixed.
		/// </summary>
		private Model mModel;
		private Vector3 vPosition;
		private Vector3 vScale;
		private Vector3 vRotation;
		private Texture2D tBaseTexture;
		private bool[] bMeshPartVisible;
		private Vector3[] vMeshPartTranslations;
		private Vector3[] vMeshPartScales;
		private Vector3[] vMeshPartRotations;
		/// <summary>
		/// Snapshot of each bone's transform at load time; render rewrites Bones[i].Transform every
		/// frame, and basing it on this copy keeps part offsets from compounding frame after frame.
		/// </summary>
		private Matrix[] mOriginalState;
		private Matrix mWorld;
		private List<AttachedMesh> attachedObjects;
		public Mesh()
		{
			// An empty model has zero bones and meshes, so the count-bounded loops and range
			// checks do nothing until a real model is set.
			this.mModel = new Model(GameHelper.getDevice(), new List<ModelBone>(), new List<ModelMesh>());
			this.vPosition = Vector3.Zero;
			this.vScale = Vector3.One;
			this.vRotation = Vector3.Zero;
			this.mWorld = Matrix.Identity;
			this.attachedObjects = new List<AttachedMesh>();
		}
		/// <summary>
		/// Replaces the model and resets all per-part state: every mesh visible, zero offsets, unit
		/// scales, and a fresh snapshot of bone transforms; earlier part edits and visibility
		/// changes are lost.
		/// </summary>
		public void setModel(Model model)
		{
			this.mModel = model;
			this.bMeshPartVisible = new bool[this.mModel.Meshes.Count];
			for (int i = 0; i < this.bMeshPartVisible.Length; i++)
			{
				this.bMeshPartVisible[i] = true;
			}
			this.vMeshPartTranslations = new Vector3[this.mModel.Bones.Count];
			for (int i = 0; i < this.vMeshPartTranslations.Length; i++)
			{
				this.vMeshPartTranslations[i] = Vector3.Zero;
			}
			this.vMeshPartScales = new Vector3[this.mModel.Bones.Count];
			for (int i = 0; i < this.vMeshPartScales.Length; i++)
			{
				this.vMeshPartScales[i] = Vector3.One;
			}
			this.vMeshPartRotations = new Vector3[this.mModel.Bones.Count];
			for (int i = 0; i < this.vMeshPartRotations.Length; i++)
			{
				this.vMeshPartRotations[i] = Vector3.Zero;
			}
			this.mOriginalState = new Matrix[this.mModel.Bones.Count];
			for (int i = 0; i < this.mModel.Bones.Count; i++)
			{
				this.mOriginalState[i] = this.mModel.Bones[i].Transform;
			}
		}
		/// <summary>
		/// Matches either the mesh name or its parent bone's name and stops at the first match, so
		/// only one mesh is hidden even if several share the name; an unknown name changes nothing.
		/// </summary>
		public void hideMeshPart(string name)
		{
			for (int i = 0; i < this.mModel.Meshes.Count; i++)
			{
				if (this.mModel.Meshes[i].Name == name || this.mModel.Meshes[i].ParentBone.Name == name)
				{
					this.bMeshPartVisible[i] = false;
					return;
				}
			}
		}
		public void hideMeshPart(int id)
		{
			if (id < 0 || id >= this.mModel.Meshes.Count)
			{
				return;
			}
			this.bMeshPartVisible[id] = false;
		}
		public void showMeshPart(string name)
		{
			for (int i = 0; i < this.mModel.Meshes.Count; i++)
			{
				if (this.mModel.Meshes[i].Name == name || this.mModel.Meshes[i].ParentBone.Name == name)
				{
					this.bMeshPartVisible[i] = true;
					return;
				}
			}
		}
		public void showMeshPart(int id)
		{
			if (id < 0 || id >= this.mModel.Meshes.Count)
			{
				return;
			}
			this.bMeshPartVisible[id] = true;
		}
		/// <summary>
		/// Per-part setters store the value for the matching bone; the matrix is rebuilt only when
		/// rendering or calling getBoneMatrix. Rotation is in degrees, with Y as yaw, X as pitch
		/// and Z as roll.
		/// </summary>
		public void rotateMeshPart(string name, Vector3 rotation)
		{
			for (int i = 0; i < this.mModel.Bones.Count; i++)
			{
				if (this.mModel.Bones[i].Name == name)
				{
					this.vMeshPartRotations[i] = rotation;
					return;
				}
			}
		}
		public void rotateMeshPart(int id, Vector3 rotation)
		{
			if (id < 0 || id >= this.mModel.Bones.Count)
			{
				return;
			}
			this.vMeshPartRotations[id] = rotation;
		}
		public void scaleMeshPart(string name, Vector3 scale)
		{
			for (int i = 0; i < this.mModel.Bones.Count; i++)
			{
				if (this.mModel.Bones[i].Name == name)
				{
					this.vMeshPartScales[i] = scale;
					return;
				}
			}
		}
		public void scaleMeshPart(int id, Vector3 scale)
		{
			if (id < 0 || id >= this.mModel.Bones.Count)
			{
				return;
			}
			this.vMeshPartScales[id] = scale;
		}
		public void moveMeshPart(string name, Vector3 posoffset)
		{
			for (int i = 0; i < this.mModel.Bones.Count; i++)
			{
				if (this.mModel.Bones[i].Name == name)
				{
					this.vMeshPartTranslations[i] = posoffset;
					return;
				}
			}
		}
		public void moveMeshPart(int id, Vector3 posoffset)
		{
			if (id < 0 || id >= this.mModel.Bones.Count)
			{
				return;
			}
			this.vMeshPartTranslations[id] = posoffset;
		}
		public void setTexture(Texture2D texture)
		{
			this.tBaseTexture = texture;
		}
		/// <summary>
		/// Same reset as setModel, but the model comes from the content pipeline; both must stay in
		/// step if per-part state is added.
		/// </summary>
		public void loadFromFile(ContentManager content, string filename)
		{
			this.mModel = content.Load<Model>(filename);
			this.bMeshPartVisible = new bool[this.mModel.Meshes.Count];
			for (int i = 0; i < this.bMeshPartVisible.Length; i++)
			{
				this.bMeshPartVisible[i] = true;
			}
			this.vMeshPartTranslations = new Vector3[this.mModel.Bones.Count];
			for (int i = 0; i < this.vMeshPartTranslations.Length; i++)
			{
				this.vMeshPartTranslations[i] = Vector3.Zero;
			}
			this.vMeshPartScales = new Vector3[this.mModel.Bones.Count];
			for (int i = 0; i < this.vMeshPartScales.Length; i++)
			{
				this.vMeshPartScales[i] = Vector3.One;
			}
			this.vMeshPartRotations = new Vector3[this.mModel.Bones.Count];
			for (int i = 0; i < this.vMeshPartRotations.Length; i++)
			{
				this.vMeshPartRotations[i] = Vector3.Zero;
			}
			this.mOriginalState = new Matrix[this.mModel.Bones.Count];
			for (int i = 0; i < this.mModel.Bones.Count; i++)
			{
				this.mOriginalState[i] = this.mModel.Bones[i].Transform;
			}
		}
		/// <summary>
		/// Each setter rebuilds the world matrix from all three stored components. The XNA
		/// row-vector order Scale*Rotation*Translation scales first, rotates about the local
		/// origin, then moves. A rotation of (0,90,0) becomes a yaw of pi/2.
		/// </summary>
		public void setPosition(Vector3 pos)
		{
			this.vPosition = pos;
			this.mWorld = Matrix.CreateScale(vScale) * Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(vRotation.Y), MathHelper.ToRadians(vRotation.X), MathHelper.ToRadians(vRotation.Z)) * Matrix.CreateTranslation(this.vPosition);
		}
		public void setScale(Vector3 scale)
		{
			this.vScale = scale;
			this.mWorld = Matrix.CreateScale(vScale) *Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(vRotation.Y), MathHelper.ToRadians(vRotation.X), MathHelper.ToRadians(vRotation.Z)) * Matrix.CreateTranslation(this.vPosition);
		}
		public void setRotation(Vector3 rot)
		{
			this.vRotation = rot;
			this.mWorld = Matrix.CreateScale(vScale) *Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(vRotation.Y), MathHelper.ToRadians(vRotation.X), MathHelper.ToRadians(vRotation.Z)) * Matrix.CreateTranslation(this.vPosition);
		}
		/// <summary>
		/// The bone id is not range-checked here; it is stored and used by getBoneMatrix on every
		/// render.
		/// </summary>
		public void attachMeshToBone(int id, Mesh meshmodel)
		{
			AttachedMesh am;
			am.iBoneId = id;
			am.mMesh = meshmodel;
			am.mMesh.setWorldMatrix(getBoneMatrix(id));
			this.attachedObjects.Add(am);
		}
		public int getAttachedMeshCount()
		{
			return this.attachedObjects.Count;
		}
		/// <summary>
		/// Resolves the bone by name first; an unknown name attaches nothing.
		/// </summary>
		public void attachMeshToBone(string id, Mesh meshmodel)
		{
			int boneId = -1;
			for (int i = 0; i < getBoneCount(); i++)
			{
				if (this.mModel.Bones[i].Name == id)
				{
					boneId = i;
					break;
				}
			}
			if (boneId == -1)
			{
				return;
			}
			AttachedMesh am;
			am.iBoneId = boneId;
			am.mMesh = meshmodel;
			am.mMesh.setWorldMatrix(getBoneMatrix(boneId));
			this.attachedObjects.Add(am);
		}
		public Mesh getAttachedMesh(int id)
		{
			if (id < 0 || id > this.attachedObjects.Count - 1)
			{
				return null;
			}
			return this.attachedObjects[id].mMesh;
		}
		/// <summary>
		/// Out of range returns the default struct, whose mMesh is null and iBoneId is 0.
		/// </summary>
		public AttachedMesh getAttachedObject(int id)
		{
			if (id < 0 || id > this.attachedObjects.Count - 1)
			{
				return default(AttachedMesh);
			}
			return this.attachedObjects[id];
		}
		public Vector3 getPosition()
		{
			return this.vPosition;
		}
		public Vector3 getRotation()
		{
			return this.vRotation;
		}
		public Vector3 getScale()
		{
			return this.vScale;
		}
		public int getBoneCount()
		{
			return this.mModel.Bones.Count;
		}
		public string getBoneName(int id)
		{
			if (id >= 0 && id < this.mModel.Bones.Count)
			{
				return this.mModel.Bones[id].Name;
			}
			return "";
		}
		public int getBoneId(string name)
		{
			for (int i = 0; i < this.mModel.Bones.Count; i++)
			{
				if (this.mModel.Bones[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Composes the bone's absolute transform from the offset arrays without touching
		/// Bones[].Transform: local = partMatrix * snapshot, then each ancestor's local is
		/// multiplied on from child to root, and finally the world matrix. For a bone with one
		/// parent P, the result is (offset*snap) * (offsetP*snapP) * world. An id of -1 yields
		/// identity, not the world matrix.
		/// </summary>
		public Matrix getBoneMatrix(int id)
		{
			if (id == -1)
			{
				return Matrix.Identity;
			}
			Matrix bone = getMeshPartMatrix(id) * mOriginalState[id];
			for (ModelBone parent = this.mModel.Bones[id].Parent; parent != null; parent = parent.Parent)
			{
				bone *= getMeshPartMatrix(parent.Index) * mOriginalState[parent.Index];
			}
			return bone * getWorld();
		}
		public Matrix getWorld()
		{
			return this.mWorld;
		}
		public void setWorldMatrix(Matrix world)
		{
			this.mWorld = world;
		}
		/// <summary>
		/// Same scale-rotate-translate order as the world matrix, applied in the bone's local space
		/// before its snapshot transform.
		/// </summary>
		public Matrix getMeshPartMatrix(int id)
		{
			return Matrix.CreateScale(vMeshPartScales[id]) * Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(vMeshPartRotations[id].Y), MathHelper.ToRadians(vMeshPartRotations[id].X), MathHelper.ToRadians(vMeshPartRotations[id].Z))* Matrix.CreateTranslation(vMeshPartTranslations[id]);
		}
		public Texture2D getTexture()
		{
			return this.tBaseTexture;
		}
		/// <summary>
		/// Writes the composed local transforms into the model's bones so
		/// CopyAbsoluteBoneTransformsTo can resolve the hierarchy. Attached meshes are repositioned
		/// and drawn before this model's own meshes.
		/// </summary>
		public void render(GraphicsDevice device, BaseCamera cam)
		{
			for (int i = 0; i < this.mModel.Bones.Count; i++)
			{
				mModel.Bones[i].Transform = getMeshPartMatrix(i) * mOriginalState[i];
			}
			Matrix[] boneTransforms = new Matrix[this.mModel.Bones.Count];
			this.mModel.CopyAbsoluteBoneTransformsTo(boneTransforms);
			// meshId walks in step with the Meshes enumeration to index the parallel visibility
			// array.
			int meshId = 0;
			for(int i = 0; i < attachedObjects.Count; i++)
			{
				attachedObjects[i].mMesh.setWorldMatrix(getBoneMatrix(attachedObjects[i].iBoneId));
				attachedObjects[i].mMesh.render(device, cam);
			}
			foreach(ModelMesh mesh in this.mModel.Meshes)
			{

				if (this.bMeshPartVisible[meshId])
				{
					foreach (BasicEffect b in mesh.Effects)
					{
						b.EnableDefaultLighting();
						b.View = cam.getView();
						b.Projection = cam.getProjection();
						// Absolute bone transform first, then the mesh's world, matching the
						// row-vector order used everywhere else.
						b.World =  boneTransforms[mesh.ParentBone.Index] * getWorld();
						if(b.Texture != null)
							b.TextureEnabled = true;
						// A base texture, when set, overrides any texture the effect already
						// carries.
						if(tBaseTexture != null)
						{
							b.Texture = tBaseTexture;
							b.TextureEnabled = true;
						}
					}
					mesh.Draw();
				}
				meshId++;
			}
		}
		/// <summary>
		/// Draws raw vertex and index buffers under each pass of the caller's current technique.
		/// The caller must set the effect's parameters, since no world, bone or visibility state is
		/// applied here.
		/// </summary>
		public void render(Effect effect)
		{
			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Apply();
				foreach (ModelMesh mesh in mModel.Meshes)
				  {
					foreach (ModelMeshPart meshpart in mesh.MeshParts)
					{
						GameHelper.getDevice().SetVertexBuffer(meshpart.VertexBuffer);
						GameHelper.getDevice().Indices = meshpart.IndexBuffer;
						GameHelper.getDevice().DrawIndexedPrimitives(PrimitiveType.TriangleList, meshpart.VertexOffset, 0, meshpart.NumVertices, meshpart.StartIndex, meshpart.PrimitiveCount);
					}
				}
			}
		}
		/// <summary>
		/// Selects the named technique and draws attached meshes inside each pass, so children are
		/// drawn once per pass of this mesh.
		/// </summary>
		public void render(Effect effect, string technique)
		{
			
			effect.CurrentTechnique = effect.Techniques[technique];
			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Apply();
				for (int i = 0; i < this.attachedObjects.Count; i++)
				{
					attachedObjects[i].mMesh.setWorldMatrix(getBoneMatrix(attachedObjects[i].iBoneId));
					attachedObjects[i].mMesh.render(effect, technique);
				}
				foreach (ModelMesh mesh in mModel.Meshes)
				{
					foreach (ModelMeshPart meshpart in mesh.MeshParts)
					{
						GameHelper.getDevice().SetVertexBuffer(meshpart.VertexBuffer);
						GameHelper.getDevice().Indices = meshpart.IndexBuffer;
						GameHelper.getDevice().DrawIndexedPrimitives(PrimitiveType.TriangleList, meshpart.VertexOffset, 0, meshpart.NumVertices, meshpart.StartIndex, meshpart.PrimitiveCount);
					}
				}
			}
		}
		/// <summary>
		/// Uses whatever effect state each ModelMesh already holds; the visibility flags are not
		/// consulted here.
		/// </summary>
		public void render()
		{
			for (int i = 0; i < this.attachedObjects.Count; i++)
			{
				attachedObjects[i].mMesh.setWorldMatrix(getBoneMatrix(attachedObjects[i].iBoneId));
				attachedObjects[i].mMesh.render();
			}
			foreach (ModelMesh mesh in mModel.Meshes)
			{
				mesh.Draw();
			}
		}
	}
}
