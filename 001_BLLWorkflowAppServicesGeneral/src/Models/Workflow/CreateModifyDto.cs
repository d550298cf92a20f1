/*
 * Carries who created or last changed a record and when, with a factory that fills one half.
 */
using System;

namespace Models.Workflow
{
    public class CreateModifyDto
    {
        public enum FillOptions
        {
            CreateData,
            LastModifyData
        }

        public int CreatedBy { get; set; }
        public DateTime CreationDate { get; set; }
        /// <summary>
        /// Nullable, since a record may not have been changed yet; CreateData leaves both of these
        /// null.
        /// </summary>
        public int? ModifiedBy { get; set; }
        public DateTime? ModificationDate { get; set; }

        /// <summary>
        /// CreateData fills who created and when; LastModifyData fills who changed last and when.
        /// </summary>
        public static CreateModifyDto CreateFactory(int actionBy, DateTime actionDate, FillOptions fillOptions)
        {
            // Each option fills only its own pair, so LastModifyData leaves CreatedBy at 0.
            return fillOptions == FillOptions.CreateData
                ? new CreateModifyDto { CreatedBy = actionBy, CreationDate = actionDate }
                : new CreateModifyDto { ModifiedBy = actionBy, ModificationDate = actionDate };
        }
    }
}
