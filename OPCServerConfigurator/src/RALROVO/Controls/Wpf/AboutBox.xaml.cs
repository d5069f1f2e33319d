using System;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;


namespace RALROVO.Controls.Wpf
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window, RALROVO.Core.Extensibility.ICommonDialog
    {
        /// <summary>
        /// Registered with a WhiteSmoke default, so the bottom strip has a light fill unless a
        /// style or caller sets another brush.
        /// </summary>
        public static readonly DependencyProperty BottomStripBackgroundProperty = 
            DependencyProperty.Register("BottomStripBackground", typeof(System.Windows.Media.Brush), typeof(AboutBox),
                                        new UIPropertyMetadata(System.Windows.Media.Brushes.WhiteSmoke));

        /// <summary>
        /// Typed wrapper over the dependency property, so bindings, styles and code share one
        /// stored value.
        /// </summary>
        public System.Windows.Media.Brush BottomStripBackground
        {
            get { return (System.Windows.Media.Brush)GetValue(BottomStripBackgroundProperty); }
            set { SetValue(BottomStripBackgroundProperty, value); }
        }

        /// <summary>
        /// Defaults to null, but the constructor always replaces it with a logo rectangle, so a
        /// caller wanting other content must set it after construction.
        /// </summary>
        public static readonly DependencyProperty LogoContentProperty = 
            DependencyProperty.Register("LogoContent", typeof(object), typeof(AboutBox), new PropertyMetadata(null));

        public object LogoContent
        {
            get { return GetValue(LogoContentProperty); }
            set { SetValue(LogoContentProperty, value); }
        }

        /// <summary>
        /// Defaults to null, and nothing in this class sets it, so the slot stays empty unless a
        /// caller fills it.
        /// </summary>
        public static readonly DependencyProperty OptionalContentProperty =
            DependencyProperty.Register("OptionalContent", typeof(object), typeof(AboutBox), new UIPropertyMetadata(null));

        public object OptionalContent
        {
            get { return GetValue(OptionalContentProperty); }
            set { SetValue(OptionalContentProperty, value); }
        }


        #region Assembly Attribute Accessors

        /// <summary>
        /// Setting the name also rebuilds the window caption as the localized About text, a space
        /// and the new name, keeping caption and text block in step; the getter returns whatever
        /// the text block currently shows.
        /// </summary>
        public string ProductName { 
            get { return TextBlock_ProductName.Text; } 
            set { 
                TextBlock_ProductName.Text = value;
                Title = OPCServerConfigurator.Resources.AboutBox.About + " " + TextBlock_ProductName.Text;
            }
        }
        public string ProductSlogan { 
            get { return TextBlock_ProductSlogan.Text; }
            set { TextBlock_ProductSlogan.Text = value; }
        }
        public string AssemblyTitle { 
            get { return TextBlock_AssemblyTitle.Text; }
            set { TextBlock_AssemblyTitle.Text = value; }
        }
        public string AssemblyVersion { 
            get { return TextBlock_AssemblyVersion.Text; }
            set { TextBlock_AssemblyVersion.Text = value; }
        }
        public string AssemblyCompany { 
            get { return TextBlock_AssemblyCompany.Text; }
            set { TextBlock_AssemblyCompany.Text = value; }
        }
        public string AssemblyCopyright { 
            get { return TextBlock_AssemblyCopyright.Text; }
            set { TextBlock_AssemblyCopyright.Text = value; }
        }
        public string AssemblyDescription { 
            get { return TextBox_AssemblyDescription.Text; }
            set { TextBox_AssemblyDescription.Text = value; }
        }
        /// <summary>
        /// This text doubles as the target started by the mouse-down handler below, so it should
        /// hold something the shell can open.
        /// </summary>
        public string CompanyWWW { 
            get { return TextBlock_CompanyWWW.Text; }
            set { TextBlock_CompanyWWW.Text = value; }
        }
        public string AnotherWWW { 
            get { return TextBlock_AnotherWWW.Text; }
            set { TextBlock_AnotherWWW.Text = value; }            
        }
        
        /// <summary>
        /// The optional texts have no attribute source and keep their markup values until set.
        /// </summary>
        public string OptionalTextLeft { 
            get { return TextBlock_OptionalTextLeft.Text; }
            set { TextBlock_OptionalTextLeft.Text = value; }
        }
        public string OptionalTextRight { 
            get { return TextBlock_OptionalTextRight.Text; }
            set { TextBlock_OptionalTextRight.Text = value; }
        }

        #endregion


        public AboutBox()
        {
            // Must run first: the named text blocks used below are created when the markup loads
            // and are null before it.
            this.InitializeComponent();


            // initialize TextBlocks by calculated values
            TextBlock_ProductName.Text = m_AssemblyProduct;
            // Values are written to the controls directly rather than through the public setters,
            // so the caption is built separately below.
            TextBlock_AssemblyTitle.Text = m_AssemblyTitle;
            TextBlock_AssemblyVersion.Text = m_AssemblyVersion;
            TextBlock_AssemblyCompany.Text = m_AssemblyCompany;
            TextBlock_AssemblyCopyright.Text = m_AssemblyCopyright;
            TextBox_AssemblyDescription.Text = m_AssemblyDescription;


            // Window Title
            Title = OPCServerConfigurator.Resources.AboutBox.About + " " + m_AssemblyProduct;

            // If the "JalmeDorLogo" resource is missing or is not a Brush, the cast yields null
            // and the rectangle is drawn with no fill rather than throwing.
            var rect = new System.Windows.Shapes.Rectangle();
            rect.Fill = Resources["JalmeDorLogo"] as System.Windows.Media.Brush;
            LogoContent = rect;
        }


        #region Assembly methods

        /// <summary>
        /// Uses only the first matching attribute of the entry assembly, the process's starting
        /// executable, which is not necessarily the assembly defining this window; yields an empty
        /// string when the attribute is absent.
        /// </summary>
        string m_AssemblyProduct
        {
            get
            {
                object[] attributes 
                    = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);

                // there are attributes
                return 0!=attributes.Length ? ((System.Reflection.AssemblyProductAttribute)attributes[0]).Product : "";
            }
        }

        string m_AssemblyTitle
        {
            get
            {
                object[] titleAttributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);

                // If there is no Title set, replace it with the filename
                if (titleAttributes.Length != 0)
                {
                    System.Reflection.AssemblyTitleAttribute titleAttribute = (System.Reflection.AssemblyTitleAttribute)titleAttributes[0];
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }

                // Reached when the title attribute is missing or empty; CodeBase is a URI and only
                // its last segment without extension is kept, so one ending in Tool.exe gives
                // "Tool".
                return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetEntryAssembly().CodeBase);
            }
        }

        string m_AssemblyVersion
        {
            get
            {
                return System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        string m_AssemblyCompany
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);

                // there are attributes
                return 0!=attributes.Length ? ((System.Reflection.AssemblyCompanyAttribute)attributes[0]).Company : "";
            }
        }

        string m_AssemblyCopyright
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);

                // there are attributes
                return 0!=attributes.Length ? ((System.Reflection.AssemblyCopyrightAttribute)attributes[0]).Copyright : "";
            }
        }

        string m_AssemblyDescription
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);

                // there are attributes
                return 0!=attributes.Length ? ((System.Reflection.AssemblyDescriptionAttribute)attributes[0]).Description : "";
            }
        }
        #endregion

        #region OnHyperlinks
        private void TextBlock_CompanyWWW_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Hands the displayed text to the shell, which opens it with the registered default
            // handler.
            System.Diagnostics.Process.Start(TextBlock_CompanyWWW.Text);
        }
        private void TextBlock_AnotherWWW_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same as the handler above, using the AnotherWWW text.
            System.Diagnostics.Process.Start(TextBlock_AnotherWWW.Text);
        }
        #endregion
    }
}
