/*
 * Keeps one editable input row for a list view, with its category labels, identifying text
 * columns, slider range and per-period values, and tells bound UI about changes through
 * INotifyPropertyChanged. The constructors read each category enum's DescriptionAttribute by
 * reflection to get the label text, then set the categories, display name and whichever text
 * columns that overload takes. The named text properties store their values in the base row's
 * Column0 to Column6. Period edits, whether made through the PeriodNUI wrappers or through SetData
 * directly, go through the overridden SetData, which raises the matching property event and marks
 * the row as changed.
 */
using Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CommonControl
{
	public class InputListviewRow : PeriodDataRow, INotifyPropertyChanged
	{
		private bool _isEnabled = true;
		private bool _isChanged;
		private bool _isTitleRow;
		private InputCategory _category;
		private InputSubCategory _subCategory;
		private ParamCategory _paramCategory;
		private string _subCategoryString;
		private string _paramCategoryString;
		private string _displayName;
		/// <summary>
		/// Default slider range is -50 to 50 in steps of 1; the setters below raise change events
		/// so a bound slider picks up new limits.
		/// </summary>
		private int _minimumValue = -50;
		private int _maximumValue = 50;
		private int _tickFrequency = 1;

		/// <summary>
		/// Single-element lists that mirror Sector and Technology, so callers can treat the row
		/// like one with a set of sectors or technologies.
		/// </summary>
		List<string> _sectors = new List<string>();
		List<string> _technologies = new List<string>();

		public string Sector
		{
			get => Column0;
			// Replaces the whole list rather than appending: after Sector = "A" and then Sector =
			// "B", Sectors holds only "B".
			set
			{
				Column0 = value;
				_sectors.Clear();
				_sectors.Add(Column0);
			}
		}

		public List<string> Sectors => _sectors;
		public List<string> Technologies => _technologies;

		public string Subsector
		{
			get => Column1;
			private set => Column1 = value;
		}

		public string Technology
		{
			get => Column2;
			// Like Sector, this leaves Technologies holding exactly the newest value.
			set
			{
				Column2 = value;
				_technologies.Clear();
				_technologies.Add(Column2);
			}
		}


		public string Node
		{
			get => Column3;
			private set => Column3 = value;
		}

		public string AttName
		{
			get => Column4;
			set => Column4 = value;
		}

		public string Node2
		{
			get => Column5;
			private set => Column5 = value;
		}
		public string Consumer
		{
			get => Column6;
			private set => Column6 = value;
		}



		/// <summary>
		/// Plain auto-property: unlike the other settable properties, it raises no change event.
		/// </summary>
		public double SliderValue { get; set; }

		public bool IsEnabled
		{
			get => _isEnabled;
			set
			{
				_isEnabled = value;
				NotifyPropertyChanged("IsEnabled");
			}
		}

		public bool IsTitleRow
		{
			get => _isTitleRow;
			set
			{
				_isTitleRow = value;
				NotifyPropertyChanged("IsTitleRow");
			}
		}

		public InputCategory Category
		{
			get => _category;
			private set
			{
				_category = value;
				NotifyPropertyChanged("Category");
			}
		}

		public InputSubCategory SubCategory
		{
			get => _subCategory;
			// Raises the event for SubCategoryString, not SubCategory, because bindings show the
			// description text; the constructors fill _subCategoryString before this setter runs.
			private set
			{
				_subCategory = value;
				NotifyPropertyChanged("SubCategoryString");
			}
		}

		public string SubCategoryString
		{
			get => _subCategoryString;
			// Sets the field without an event; the change is reported through SubCategory's setter
			// instead.
			private set
			{
				_subCategoryString = value;
			}
		}

		public ParamCategory ParamCategory
		{
			get => _paramCategory;
			// As with SubCategory, the event names the string property that views bind to.
			private set
			{
				_paramCategory = value;
				NotifyPropertyChanged("ParamCategoryString");
			}
		}

		public string ParamCategoryString
		{
			get => _paramCategoryString;
			private set
			{
				_paramCategoryString = value;
			}
		}

		public bool IsChanged
		{
			get => _isChanged;
			set
			{
				_isChanged = value;
				NotifyPropertyChanged("IsChanged");
			}
		}

		public string DisplayName
		{
			get => _displayName;
			private set
			{
				_displayName = value;
				NotifyPropertyChanged("DisplayName");
			}
		}

		/// <summary>
		/// Periods 4 to 11 are exposed as double properties for binding; setting one goes through
		/// the overridden SetData, so it sets IsChanged and raises this property's event.
		/// </summary>
		public double Period4UI
		{
			get => GetDataAsDouble(4);
			set => SetData(4, value);
		}

		public double Period5UI
		{
			get => GetDataAsDouble(5);
			set => SetData(5, value);
		}

		public double Period6UI
		{
			get => GetDataAsDouble(6);
			set => SetData(6, value);
		}

		public double Period7UI
		{
			get => GetDataAsDouble(7);
			set => SetData(7, value);
		}

		public double Period8UI
		{
			get => GetDataAsDouble(8);
			set => SetData(8, value);
		}

		public double Period9UI
		{
			get => GetDataAsDouble(9);
			set => SetData(9, value);
		}
		public double Period10UI
		{
			get => GetDataAsDouble(10);
			set => SetData(10, value);
		}
		public double Period11UI
		{
			get => GetDataAsDouble(11);
			set => SetData(11, value);
		}

		public int MinimumValue
		{
			get => _minimumValue;
			set
			{
				_minimumValue = value;
				NotifyPropertyChanged("MinimumValue");
			}
		}

		public int MaximumValue
		{
			get => _maximumValue;
			set
			{
				_maximumValue = value;
				NotifyPropertyChanged("MaximumValue");
			}
		}

		public int TickFrequency
		{
			get => _tickFrequency;
			set
			{
				_tickFrequency = value;
				NotifyPropertyChanged("TickFrequency");
			}
		}

		/// <summary>
		/// Sets only the categories; ParamCategoryString, DisplayName and all text columns stay
		/// null.
		/// </summary>
		public InputListviewRow(InputCategory category, InputSubCategory subCategory)
		{
			Category = category;
			// Finds the enum member by its name and takes the Description text of its first
			// DescriptionAttribute; the as-cast gives an array of that attribute type.
			var subCatField = typeof(InputSubCategory).GetField(subCategory.ToString());

			var subCatDescriptionAttributes =
				subCatField.GetCustomAttributes(
					typeof(System.ComponentModel.DescriptionAttribute), false) as
					System.ComponentModel.DescriptionAttribute[];

			_subCategoryString = subCatDescriptionAttributes[0].Description;

			SubCategory = subCategory;
		}

		/// <summary>
		/// Like the category-only constructor, but also resolves the ParamCategory description and
		/// sets the display name.
		/// </summary>
		public InputListviewRow(InputCategory category, InputSubCategory subCategory, ParamCategory paramCategory, string displayName)
		{
			var subCatField = typeof(InputSubCategory).GetField(subCategory.ToString());

			var subCatDescriptionAttributes =
				subCatField.GetCustomAttributes(
					typeof(System.ComponentModel.DescriptionAttribute), false) as
					System.ComponentModel.DescriptionAttribute[];

			_subCategoryString = subCatDescriptionAttributes[0].Description;

			var paramCatField = typeof(ParamCategory).GetField(paramCategory.ToString());

			var paramCatDescriptionAttributes =
				paramCatField.GetCustomAttributes(
					typeof(System.ComponentModel.DescriptionAttribute), false) as
					System.ComponentModel.DescriptionAttribute[];

			_paramCategoryString = paramCatDescriptionAttributes[0].Description;

			Category = category;
			SubCategory = subCategory;
			ParamCategory = paramCategory;
			DisplayName = displayName;
		}


		/// <summary>
		/// Fills Column6 (Consumer), Column3 (Node), Column4 (AttName) and Column5 (Node2); Sector
		/// and Technology stay unset, so Sectors and Technologies stay empty.
		/// </summary>
		public InputListviewRow(InputCategory category, InputSubCategory subCategory, ParamCategory paramCategory, string displayName, string consumer, string node, string name, string node2)
		{
			var subCatField = typeof(InputSubCategory).GetField(subCategory.ToString());

			var subCatDescriptionAttributes =
				subCatField.GetCustomAttributes(
					typeof(System.ComponentModel.DescriptionAttribute), false) as
					System.ComponentModel.DescriptionAttribute[];

			_subCategoryString = subCatDescriptionAttributes[0].Description;

			var paramCatField = typeof(ParamCategory).GetField(paramCategory.ToString());

			var paramCatDescriptionAttributes =
				paramCatField.GetCustomAttributes(
					typeof(System.ComponentModel.DescriptionAttribute), false) as
					System.ComponentModel.DescriptionAttribute[];

			_paramCategoryString = paramCatDescriptionAttributes[0].Description;

			Category = category;
			SubCategory = subCategory;
			ParamCategory = paramCategory;
			DisplayName = displayName;
			Consumer = consumer;
			Node = node;
			AttName = name;
			Node2 = node2;
		}

		/// <summary>
		/// Same column layout as the consumer overload above, but with no ParamCategory.
		/// </summary>
		public InputListviewRow(InputCategory category, InputSubCategory subCategory, string displayName, string consumer, string node, string name, string node2)
		{
			var subCatField = typeof(InputSubCategory).GetField(subCategory.ToString());

			var subCatDescriptionAttributes =
				subCatField.GetCustomAttributes(
					typeof(System.ComponentModel.DescriptionAttribute), false) as
					System.ComponentModel.DescriptionAttribute[];

			_subCategoryString = subCatDescriptionAttributes[0].Description;

			Category = category;
			SubCategory = subCategory;
			DisplayName = displayName;
			Consumer = consumer;
			Node = node;
			AttName = name;
			Node2 = node2;
		}
		/// <summary>
		/// Fills the sector, subsector and technology columns instead of the consumer column;
		/// setting Sector and Technology also loads their single-element lists.
		/// </summary>
		public InputListviewRow(InputCategory category, InputSubCategory subCategory, string displayName, string sector, string subsector, string tech, string node, string name, string node2)
		{
			var subCatField = typeof(InputSubCategory).GetField(subCategory.ToString());

			var subCatDescriptionAttributes =
				subCatField.GetCustomAttributes(
					typeof(System.ComponentModel.DescriptionAttribute), false) as
					System.ComponentModel.DescriptionAttribute[];

			_subCategoryString = subCatDescriptionAttributes[0].Description;

			Category = category;
			SubCategory = subCategory;
			DisplayName = displayName;
			Sector = sector;
			Subsector = subsector;
			Technology = tech;
			Node = node;
			AttName = name;
			Node2 = node2;
		}

		public InputListviewRow(InputCategory category, InputSubCategory subCategory, ParamCategory paramCategory, string displayName, string sector, string subsector, string tech, string node, string name, string node2)
		{
			var subCatField = typeof(InputSubCategory).GetField(subCategory.ToString());

			var subCatDescriptionAttributes = subCatField.GetCustomAttributes(
				typeof(System.ComponentModel.DescriptionAttribute), false) as
				System.ComponentModel.DescriptionAttribute[];

			_subCategoryString = subCatDescriptionAttributes[0].Description;

			var paramCatField = typeof(ParamCategory).GetField(paramCategory.ToString());

			var paramCatDescriptionAttributes = paramCatField.GetCustomAttributes(
					typeof(System.ComponentModel.DescriptionAttribute), false) as
					System.ComponentModel.DescriptionAttribute[];

			// Only this overload handles a ParamCategory member without a Description: the label
			// falls back to the enum member's name.
			if (paramCatDescriptionAttributes.Count() > 0)
			{
				_paramCategoryString = paramCatDescriptionAttributes[0].Description;
			}
			else
			{
				_paramCategoryString = paramCategory.ToString();
			}

			Category = category;
			SubCategory = subCategory;
			ParamCategory = paramCategory;
			DisplayName = displayName;
			Sector = sector;
			Subsector = subsector;
			Technology = tech;
			Node = node;
			AttName = name;
			Node2 = node2;
		}

		/// <summary>
		/// Skips unchanged values, so writing back the same number neither sets IsChanged nor
		/// raises an event.
		/// </summary>
		public override void SetData(int period, double value)
		{
			if (GetDataAsDouble(period) == value)
			{
				return;
			}

			base.SetData(period, value);

			IsChanged = true;
			// The event name is built from the period number, e.g. period 7 gives "Period7UI";
			// only 4 to 11 match properties on this class.
			NotifyPropertyChanged($"Period{period}UI");
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The empty-string default follows the WPF convention of signalling that all properties
		/// may have changed.
		/// </summary>
		private void NotifyPropertyChanged(string propertyName = "")
		{
			if (PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
