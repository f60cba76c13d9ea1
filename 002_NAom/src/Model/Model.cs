/*
 * Abstract bases for attributed model objects. An entity holds its entity type, and a relation
 * holds its relation type and the two entities it links. Every constructor argument is required,
 * and none can be reassigned from outside afterward.
 */
using NAom.Core;
using System;

namespace NAom.Model
{
	public abstract class Entity : IAttributedMarker
	{
		protected Entity(EntityType entityType)
		{
			if (entityType == null)
				{ throw new ArgumentNullException("entityType"); }

			this.EntityType = entityType;
		}

		public EntityType EntityType { get; private set; }
	}

	public abstract class Relation : IAttributedMarker
	{
		/// <summary>
		/// Left and right may be the same entity; only null is rejected.
		/// </summary>
		protected Relation(RelationType relationType, Entity leftEntity, Entity rightEntity)
		{
			if (relationType == null)
				{ throw new ArgumentNullException("relationType"); }

			if (leftEntity == null)
				{ throw new ArgumentNullException("leftEntity"); }

			if (rightEntity == null)
				{ throw new ArgumentNullException("rightEntity"); }

			this.RelationType = relationType;
			this.LeftEntity = leftEntity;
			this.RightEntity = rightEntity;
		}

		public RelationType RelationType { get; private set; }
		public Entity LeftEntity { get; private set; }
		public Entity RightEntity { get; private set; }
	}
}
