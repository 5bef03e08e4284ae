/*
 * Round-trips object graphs through Serializer: values are written in one Serialize call, the
 * stream is closed with Finish, and a new Serializer over the bytes reads them back with one
 * Deserialize per value, in the same order. Node shows the ISerializable pair, whose Serialize and
 * Deserialize must list the fields in matching order. The tests cover shared references, nulls,
 * lists, arrays, nullable values, registered indexed objects and a tweener chain stopped midway.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNATweener;
using Xunit;

namespace RenbeTo.Tests
{
    public class Node : ISerializable
    {
        public string Name;
        public Node Next;
        public List<int> Values;

        public List<byte> Serialize()
        {
            return Serializer.Serialize(Name, Next, Values);
        }

        public void Deserialize(Serializer serializer)
        {
            Name = serializer.Deserialize<string>();
            Next = serializer.Deserialize<Node>();
            Values = serializer.Deserialize<List<int>>();
        }
    }

    [Collection("Game")]
    public class SerializerTests
    {
        private readonly GameFixture game;

        /// <summary>
        /// Initialize runs once, before any test of this class writes or reads.
        /// </summary>
        static SerializerTests()
        {
            Serializer.Initialize();
        }

        public SerializerTests(GameFixture game)
        {
            this.game = game;
        }

        private static Serializer Write(params object[] args)
        {
            byte[] bytes = Serializer.Serialize(args).ToArray();
            Serializer.Finish();
            return new Serializer(bytes);
        }

        [Fact]
        public void ObjectsListsStringsSharedReferencesAndNullsRoundTrip()
        {
            var shared = new Node { Name = "shared ü", Values = new List<int> { 3, 1, 4 } };
            var first = new Node { Name = "first", Next = shared };
            var second = new Node { Name = "second", Next = shared };

            // The shared node is reached three times, through first, through second and through
            // the list. The reader must yield one instance for all three, as the Same checks below
            // require.
            Serializer reader = Write(first, second, new List<Node> { shared, null }, null, 7, new SerializerNullable(2.5f));

            Node first2 = reader.Deserialize<Node>();
            Node second2 = reader.Deserialize<Node>();
            List<Node> list = reader.Deserialize<List<Node>>();
            Assert.Equal("first", first2.Name);
            Assert.Equal("shared ü", first2.Next.Name);
            Assert.Equal(new[] { 3, 1, 4 }, first2.Next.Values);
            Assert.Null(first2.Next.Next);
            Assert.Same(first2.Next, second2.Next);
            Assert.Same(first2.Next, list[0]);
            Assert.Null(list[1]);
            Assert.Null(reader.Deserialize<string>());
            Assert.Equal(7, reader.Deserialize<int>());
            // A value wrapped in SerializerNullable is read back as float?.
            Assert.Equal(2.5f, reader.Deserialize<float?>());

            // Nulls inside a string list and inside a nullable int array keep their positions.
            reader = Write(new List<string> { "a", null, "b" }, new int?[] { 5, null }, 9);
            Assert.Equal(new[] { "a", null, "b" }, reader.Deserialize<List<string>>());
            Assert.Equal(new int?[] { 5, null }, reader.Deserialize<int?[]>());
            Assert.Equal(9, reader.Deserialize<int>());
        }

        [Fact]
        public void RegisteredImagesAndDrawersRoundTripAsThemselves()
        {
            var image = new Image(game.Solid(2, 2, Color.Red));
            // Registered objects are written so that reading gives back the registered instance
            // itself, not a copy.
            Serializer.RegisterIndexedObject(SpriteDrawer.StaticDrawer);
            Serializer.RegisterIndexedObject(image);

            Serializer reader = Write(image, SpriteDrawer.StaticDrawer, image);

            Assert.Same(image, reader.Deserialize<Image>());
            Assert.Same(SpriteDrawer.StaticDrawer, reader.Deserialize<SpriteDrawer>());
            Assert.Same(image, reader.Deserialize<Image>());
        }

        [Fact]
        public void TweenerChainRestoredMidwayGivesTheSamePosition()
        {
            var chain = new Vector2TweenerChain(Vector2.Zero);
            chain.Add(new Vector2(10, 20), 1, Quadratic.EaseInOut).Add(new Vector2(-5, 0), 2, Bounce.EaseOut);
            // At 1.7 s the chain is 0.7 s into its 2-second second node. The restored copy must
            // match there, and again after 0.6 s more, at 1.3 s into that node.
            chain.Update(1.7f);

            var restored = Write(chain).Deserialize<Vector2TweenerChain>();

            Assert.Equal(chain.Position, restored.Position);
            chain.Update(0.6f);
            restored.Update(0.6f);
            Assert.Equal(chain.Position, restored.Position);
        }
    }
}
