// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// the core object types (1-based collections, points, transforms, delegates) it hands over.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Melmedex.Common.Interop.AnsCoreObjects
{
    /// <summary>A native collection: 1-based, Count is uint.</summary>
    public interface IAnsColl<T>
    {
        uint Count { get; }
        T this[uint index] { get; }
    }

    public class AnsColl<T> : IAnsColl<T>
    {
        internal readonly List<T> Items = new List<T>();

        public AnsColl()
        {
        }

        internal AnsColl(IEnumerable<T> items)
        {
            Items.AddRange(items);
        }

        public uint Count => (uint)Items.Count;

        public T this[uint index] => Items[(int)index - 1];

        public void Add(T item)
        {
            Items.Add(item);
        }
    }

    public interface IAnsDoubleColl : IAnsColl<double>
    {
    }

    public class AnsDoubleColl : AnsColl<double>, IAnsDoubleColl
    {
        public AnsDoubleColl()
        {
        }

        internal AnsDoubleColl(IEnumerable<double> items) : base(items)
        {
        }
    }

    public interface IAnsUINTColl : IAnsColl<uint>
    {
    }

    public class AnsUINTColl : AnsColl<uint>, IAnsUINTColl
    {
        public AnsUINTColl()
        {
        }

        internal AnsUINTColl(IEnumerable<uint> items) : base(items)
        {
        }
    }

    public interface IAnsUINTUINTPairColl : IAnsColl<KeyValuePair<uint, uint>>
    {
    }

    public class AnsUINTUINTPairColl : AnsColl<KeyValuePair<uint, uint>>, IAnsUINTUINTPairColl
    {
    }

    public interface IAnsXYZ
    {
        double[] xyz { get; }
    }

    public class AnsXYZ : IAnsXYZ
    {
        public AnsXYZ(double[] coords)
        {
            xyz = (double[])coords.Clone();
        }

        public double[] xyz { get; private set; }
    }

    public interface IAnsXYZColl : IAnsColl<IAnsXYZ>
    {
    }

    public class AnsXYZColl : AnsColl<IAnsXYZ>, IAnsXYZColl
    {
    }

    /// <summary>A 4x4 transform, sixteen values row by row, translation in the last column.</summary>
    public interface IAnsTransform
    {
        double[] Matrix { get; }
    }

    public class AnsTransform : IAnsTransform
    {
        public AnsTransform(double[] matrix)
        {
            Matrix = (double[])matrix.Clone();
        }

        public double[] Matrix { get; private set; }

        internal static AnsTransform Identity => new AnsTransform(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        internal double[] Apply(double[] p)
        {
            var m = Matrix;
            return new[]
            {
                m[0] * p[0] + m[1] * p[1] + m[2] * p[2] + m[3],
                m[4] * p[0] + m[5] * p[1] + m[6] * p[2] + m[7],
                m[8] * p[0] + m[9] * p[1] + m[10] * p[2] + m[11]
            };
        }
    }

    /// <summary>Native event: keeps C function pointers and calls each when raised.</summary>
    public interface INoMarshalAnsDelegate
    {
        void AddCFncPtr(IntPtr functionPointer);
        void RemoveCFncPtr(IntPtr functionPointer);
    }

    public delegate void AnsEventCallback(object sender, object args);

    public class NoMarshalAnsDelegate : INoMarshalAnsDelegate
    {
        private readonly List<IntPtr> _pointers = new List<IntPtr>();

        public void AddCFncPtr(IntPtr functionPointer)
        {
            _pointers.Add(functionPointer);
        }

        public void RemoveCFncPtr(IntPtr functionPointer)
        {
            _pointers.Remove(functionPointer);
        }

        internal void Raise(object sender, object args)
        {
            foreach (var pointer in _pointers.ToArray())
            {
                Marshal.GetDelegateForFunctionPointer(pointer, typeof(AnsEventCallback)).DynamicInvoke(sender, args);
            }
        }
    }

    /// <summary>Settings of a proximity detection.</summary>
    public class AnsProximityDetectionSettings
    {
    }

    /// <summary>Two bodies found close to each other, by their reference ids.</summary>
    public interface IAnsProximityPair
    {
        uint FirstBodyReferenceId { get; }
        uint SecondBodyReferenceId { get; }
        double Distance { get; }
    }
}
