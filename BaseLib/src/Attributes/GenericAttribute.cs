using System;

namespace Attributes
{
    /// <summary>
    /// Attributo generico utilizzabile ovunque, con la possibilità di inserire qualsiasi tipo di dato
    /// </summary>
    public sealed class GenericAttribute : Attribute
    {
        /// <summary>
        /// Qualsiasi tipo di dato
        /// </summary>
        public object Data;

        /// <summary>
        /// Costruttore senza dati inseriti
        /// </summary>
        public GenericAttribute()
        {
        }

        /// <summary>
        /// Costruttore con dati inseriti
        /// </summary>
        /// <param name="d">Generico</param>
        public GenericAttribute(object d)
        {
            // Attribute arguments must be constants, typeof expressions or arrays of these, so
            // only such values reach Data here.
            Data = d;
        }
    }
}
