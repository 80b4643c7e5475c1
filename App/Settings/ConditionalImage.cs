/*
 * Pairs an image file name with optional condition terms and optional parameter-limit hotspots,
 * and implements IPage. Both shorter constructors chain to the three-argument one and pass null
 * for whatever they omit, so Conditions and ImageHotspots may be null and readers must check for
 * that. All three values are fixed at construction through private setters.
 */
using System.Collections.Generic;

namespace App.Settings
{
    public class ConditionalImage : IPage
    {

        private string imageFile;
        private IEnumerable<ConditionTerm> conditions;
        private IEnumerable<IParameterLimit> imageHotspots;
        
        public ConditionalImage(string imageFile, IEnumerable<IParameterLimit> imageHotspots) : this(imageFile, null, imageHotspots)
        {
        }

        public ConditionalImage(string imageFile) : this(imageFile, null, null)
        {
        }

        /// <summary>
        /// The conditions list is stored by reference, not copied, so any later change the caller
        /// makes to that list shows through Conditions.
        /// </summary>
        public ConditionalImage(string imageFile, IList<ConditionTerm> conditions, IEnumerable<IParameterLimit> imageHotspots)
        {
            this.ImageFile = imageFile;
            this.ImageHotspots = imageHotspots;
            this.Conditions = conditions;
        }

        public string ImageFile
        {
            get
            {
                return this.imageFile;
            }

            private set
            {
                this.imageFile = value;
            }
        }

        public IEnumerable<ConditionTerm> Conditions
        {
            get
            {
                return this.conditions;
            }

            private set
            {
                this.conditions = value;
            }
        }

        public IEnumerable<IParameterLimit> ImageHotspots
        {
            get
            {
                return this.imageHotspots;
            }

            private set
            {
                this.imageHotspots = value;
            }
        }
    }
}
