using MvvmCross.Platform.UI;

namespace Solrevel.Core
{
	/// <summary>
	/// Used as color for OrderColorId.
	/// </summary>
	public class OrderColor:MvxColor
	{
		/// <summary>
		/// Use to initialize with a special OrderColorId
		/// </summary>
		public OrderColor(OrderColorId orderColorId):base(0,0,0,255){
            _id = orderColorId;
            // The base starts as opaque black. Only R, G and B are replaced, so alpha stays 255.
            UpdatForCurrentOrderColorId();
        }

        /// <summary>
		/// Order color identifier. 
		/// </summary>
		public OrderColorId Id{
			get { return _id; }
		}

        OrderColorId _id;

		#region Update Method
		void UpdatForCurrentOrderColorId() {
			switch (this.Id) {
			case OrderColorId.OrderColorBlue:
				this.R = 55;
				this.G = 71;
				this.B = 79;
				break;
			case OrderColorId.OrderColorGreen:
				this.R = 0;
				this.G = 149;
				this.B = 119;
				break;
			case OrderColorId.OrderColorRed:
				this.R = 85;
				this.G = 35;
				this.B = 55;
				break;
			case OrderColorId.OrderColorOrange:
				this.R = 226;
				this.G = 122;
				this.B = 63;
				break;
			// Ids without their own case fall back to the blue values.
			default:
				this.R = 55;
				this.G = 71;
				this.B = 79;
				break;
			}
		}
		#endregion
	}
}
