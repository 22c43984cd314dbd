/*
 * Holds one membership price option, a duration with an original and a special price, kept in
 * private properties that readFields and write use directly. The public properties wrap them for
 * display, and OriginPrice hides the original price when it equals the special price.
 */
using cn.bmob.io;


namespace SearchPictureTool_WPF.Model.Bmob
{
    public class VipOpenPriceModel : BmobTable
    {
        public string VipDuration { get => vipDuration; set => vipDuration = value; }
        /// <summary>
        /// Comparison is plain string equality: "30" and "30" gives an empty string, "30" against
        /// "18" gives "30", and "30" against "30.0" counts as different. The setter stores the raw
        /// value, and write saves the raw originPrice rather than the blanked text.
        /// </summary>
        public string OriginPrice { get => specialPrice == originPrice ? string.Empty : originPrice; set => originPrice = value; }
        public string SpecialPrice { get => specialPrice; set => specialPrice = value; }

        /// <summary>
        /// Fills the private properties from the three string columns as returned, after the base
        /// class.
        /// </summary>
        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.vipDuration = input.getString("vipDuration");
            this.originPrice = input.getString("originPrice");
            this.specialPrice = input.getString("specialPrice");
        }
        /// <summary>
        /// Writes the private values, so the stored original price does not depend on the display
        /// rule in OriginPrice.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);  

            output.Put("vipDuration", vipDuration);
            output.Put("originPrice", originPrice);
            output.Put("specialPrice", specialPrice);
        }

        private string vipDuration { get; set; }
        private string originPrice { get; set; }
        private string specialPrice { get; set; }
    }
}
