/*
 * Builds a small model, an entity type Person with Name and Age attribute types and a relation
 * type Knows from Person to Person with a Since attribute, then creates instances through
 * factories and sets and reads their values. The second test checks that the EntityType and
 * RelationType constructors reject a base type from the wrong hierarchy.
 */
using System;
using NAom.Model;
using Xunit;

namespace Tests
{
	public class NAomModelTests
	{
		[Fact]
		public void CreatesEntitiesAndRelationsWithAttributeValues()
		{
			var person = new EntityType("Person");
			var name = new AttributeType("Name", typeof(string));
			var age = new AttributeType("Age", typeof(int));
			person.AttributeTypes.Add(name);
			person.AttributeTypes.Add(age);
			var knows = new RelationType("Knows", person, person);
			var since = new AttributeType("Since", typeof(DateTime));
			knows.AttributeTypes.Add(since);

			var persons = person.CreateFactory<Entity>();
			var ada = persons.CreateInstance(person);
			var grace = persons.CreateInstance(person);
			var relation = knows.CreateFactory<Relation>().CreateInstance(knows, ada, grace);
			ada.SetAttributeValue(name, "Ada");
			// The value is passed boxed as object rather than as int.
			ada.SetAttributeValue(age, (object) 36);
			grace.SetAttributeValue(name, "Grace");
			relation.SetAttributeValue(since, new DateTime(1950, 1, 1));

			Assert.Equal("Ada", ada.GetAttributeValue<string>(name));
			// The untyped getter returns the stored boxed value, which compares equal to 36.
			Assert.Equal(36, ada.GetAttributeValue(age));
			Assert.Equal("Grace", grace.GetAttributeValue(name));
			// Age was never set on grace, so the typed read gives int's default, 0.
			Assert.Equal(0, grace.GetAttributeValue<int>(age));
			Assert.Equal(new DateTime(1950, 1, 1), relation.GetAttributeValue<DateTime>(since));
			Assert.Same(person, ada.EntityType);
			Assert.Same(knows, relation.RelationType);
			Assert.Same(ada, relation.LeftEntity);
			Assert.Same(grace, relation.RightEntity);
		}

		[Fact]
		public void RefusesBaseTypesNotDerivedFromEntityOrRelation()
		{
			var person = new EntityType("Person");

			// The optional second argument is the base type, and it must derive from Entity.
			var notEntity = Assert.Throws<ArgumentException>(() => new EntityType("Thing", typeof(Relation)));
			Assert.StartsWith("The base type 'NAom.Model.Relation' is not derived from 'NAom.Model.Entity'.", notEntity.Message);
			var notRelation = Assert.Throws<ArgumentException>(() => new RelationType("Knows", typeof(Entity), person, person));
			Assert.StartsWith("The base type 'NAom.Model.Entity' is not derived from 'NAom.Model.Relation'.", notRelation.Message);
		}
	}
}
