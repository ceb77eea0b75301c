/*
 * Base class offering a shallow copy, so reference-typed members stay shared between original and
 * clone.
 */
namespace DORRAZO.Audit.Entity
{
    public abstract class Auditable : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
