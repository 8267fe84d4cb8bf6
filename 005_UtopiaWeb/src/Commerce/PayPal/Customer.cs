namespace Utopia.Web.Commerce.PayPal
{
	/// <summary>
	/// Everything here comes from PayPal
	/// </summary>
	public class Customer
	{
		/// <summary>
		/// A unique PayPal customer account identification number. 
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Status of the customer's account 
		/// </summary>
		public string Status { get; set; }

		/// <summary>
		/// Customer's first name
		/// </summary>
		public string FirstName { get; set; }

		/// <summary>
		/// Customer's last name
		/// </summary>
		public string LastName { get; set; }

		/// <summary>
		/// Customer's business name 
		/// </summary>
		public string Company { get; set; }

		/// <summary>
		/// Status of address. Can be confirmed or unconfirmed
		/// </summary>
		public string AddressStatus { get; set; }

		/// <summary>
		/// Customer's address
		/// </summary>
		public string Address { get; set; }

		/// <summary>
		/// Customer's city
		/// </summary>
		public string City { get; set; }

		/// <summary>
		/// Customer's state
		/// </summary>
		public string State { get; set; }

		/// <summary>
		/// Customer's zip code
		/// </summary>
		public string ZipCode { get; set; }

		/// <summary>
		/// Customer's country 
		/// </summary>
		public string Country { get; set; }

		/// <summary>
		/// Two-character country code 
		/// </summary>
		public string CountryCode { get; set; }

		/// <summary>
		/// Telephone number 
		/// </summary>
		public string Phone { get; set; }

		/// <summary>
		/// Customer's email
		/// </summary>
		public string Email { get; set; }
	}
}
