using System;
using System.Runtime.Serialization;

namespace SoloController
{
    /// <summary>
    /// This class represents information about the fields in the VLIW 
    /// register, that can be used to manipulate the fields.  This inforamtion
    /// is basically useful in the context of reporting debugging information
    /// in combination with the content of the VLIW register.
    /// </summary>
    [DataContractAttribute]
    public sealed class VLIWFieldInfo
    {
        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        public VLIWFieldInfo()
        {
        }

        /// <summary>
        /// The zero based index into the VLIW arrary of fields where the field information
        /// begins.
        /// </summary>
        [DataMemberAttribute]
        public int FieldIndex
        {
            // Zero based; the field starts at this position in the VLIW array.
            get;
            set;
        }

        /// <summary>
        /// The field name that is typically defined in the VLIW specificaiton doucment. 
        /// </summary>
        [DataMemberAttribute]
        public string FieldName
        {
            get;
            set;
        }

        /// <summary>
        /// The field type indicated the base type.
        /// </summary>
        [DataMemberAttribute]
        public TypeCode FieldType
        {
            // Only the base type code is carried, so a reader must know the field width from this
            // type alone.
            get;
            set;
        }
    }
}
