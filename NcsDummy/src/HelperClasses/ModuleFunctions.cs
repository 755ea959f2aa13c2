using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Provides a collection of <see cref="ModuleFunction"/> objects.
    /// </summary>
    public class ModuleFunctions : Collection<ModuleFunction>, ICloneable
    {
        /// <summary>
        /// Gets the maximum number of hex code characters from <see cref="ModuleFunction"/> objects.
        /// </summary>
        public int MaxLengthHexCode { get { return _maxlengthhexcode; } }
        /// <summary>
        /// Widths start at zero and only grow; removing or replacing items never shrinks them.
        /// </summary>
        private int _maxlengthhexcode = 0;

        /// <summary>
        /// Gets the maximum number of ecu address characters from <see cref="ModuleFunction"/> objects.
        /// </summary>
        public int MaxLengthEcuAddress { get { return _maxlengthecuaddress; } }
        private int _maxlengthecuaddress = 0;

        /// <summary>
        /// Gets the maximum number of ecu mask characters from <see cref="ModuleFunction"/> objects.
        /// </summary>
        public int MaxLengthEcuMask { get { return _maxlengthecumask; } }
        private int _maxlengthecumask = 0;

        /// <summary>
        /// Gets the maximum number of keyword characters from <see cref="ModuleFunction"/> objects.
        /// </summary>
        public int MaxLengthKeyword { get { return _maxlengthkeyword; } }
        private int _maxlengthkeyword = 0;

        /// <summary>
        /// Gets the maximum number of translation characters from <see cref="ModuleFunction"/> objects.
        /// </summary>
        public int MaxLengthTranslation { get { return _maxlengthtranslation; } }
        private int _maxlengthtranslation = 0;

        /// <summary>
        /// Gets the maximum number of custom parameter hex code characters.
        /// </summary>
        public int MaxLengthParameterHexCode { get { return _maxlengthparameterhexcode; } }
        private int _maxlengthparameterhexcode = 0;

        /// <summary>
        /// Gets the maximum number of custom parameter ecu data characters.
        /// </summary>
        public int MaxLengthParameterEcuData { get { return _maxlengthparameterecudata; } }
        private int _maxlengthparameterecudata = 0;

        /// <summary>
        /// Gets the maximum number of custom parameter keyword characters.
        /// </summary>
        public int MaxLengthParameterKeyword { get { return _maxlengthparameterkeyword; } }
        private int _maxlengthparameterkeyword = 0;

        /// <summary>
        /// Gets the maximum number of custom parameter translation characters.
        /// </summary>
        public int MaxLengthParameterTranslation { get { return _maxlengthparametertranslation; } }
        private int _maxlengthparametertranslation = 0;

        /// <summary>
        /// Gets a value indicating whether the collection consists of functions from the NETTODATA root file or not.
        /// </summary>
        public bool Nettodata { get; set; }

        /// <summary>
        /// Initializes a new acces to the <see cref="ModuleFunctions"/> class that contains functions from the custom module file.
        /// </summary>
        public ModuleFunctions() : this(false) { }

        /// <summary>
        /// Initializes a new acces to the <see cref="ModuleFunctions"/> class.
        /// </summary>
        /// <param name="nettodata">true if the <see cref="ModuleFunctions"/> object consists of functions from the NETTODATA root file, false if the <see cref="ModuleFunctions"/> object consists of functions from the custom module file.</param>
        public ModuleFunctions(bool nettodata)
        {
            Nettodata = nettodata;
        }

        /// <summary>
        /// -1 marks a count that has not been computed yet; once computed it is cached and never
        /// reset when items change.
        /// </summary>
        private int _groupcount = -1;
        private int _propertycount = -1;
        private int _unoccupiedcount = -1;
        private int _functioncount = -1;
        private int _unresolvedcount = -1;
        private int _unresolvedparameterscount = -1;
        private int _multiwordcount = -1;
        private int _customparameterscount = -1;

        /// <summary>
        /// Gets the <see cref="ModuleFunction"/> by the specified keyword.
        /// </summary>
        /// <param name="functionkeyword">The keyword to retreive the <see cref="ModuleFunction"/> for.</param>
        /// <returns>The <see cref="ModuleFunction"/> identified by the specified keyword.</returns>
        /// <exception cref="System.InvalidOperationException">The collection does not contain a module function with the specified keyword.</exception>
        public ModuleFunction this[string functionkeyword] { get { return this.First(modulefunction => modulefunction.Keyword == functionkeyword); } }
        /// <summary>
        /// Gets the <see cref="ModuleFunction"/> by the specified hex code.
        /// </summary>
        /// <param name="hexcode">The hex code to retreive the <see cref="ModuleFunction"/> for.</param>
        /// <returns>The <see cref="ModuleFunction"/> identified by the specified hex code.</returns>
        /// <exception cref="System.InvalidOperationException">The collection does not contain a module function with the specified hex code.</exception>
        public ModuleFunction this[HexCode hexcode] { get { return this.First(modulefunction => modulefunction.HexCode == hexcode); } }

        /// <summary>
        /// Inserts a new <see cref="ModuleFunction"/> at the specified index.
        /// </summary>
        /// <param name="index">The index at which the <see cref="ModuleFunction"/> should be inserted.</param>
        /// <param name="modulefunction">The <see cref="ModuleFunction"/> object to insert.</param>
        protected override void InsertItem(int index, ModuleFunction modulefunction)
        {
            base.InsertItem(index, modulefunction);

            // Insert and Add both go through here, so every added function widens the column
            // maximums.
            if (modulefunction.HexCode.StringLength > _maxlengthhexcode)
                _maxlengthhexcode = modulefunction.HexCode.StringLength;
            if (modulefunction.EcuAddress.StringLength > _maxlengthecuaddress)
                _maxlengthecuaddress = modulefunction.EcuAddress.StringLength;
            if (modulefunction.EcuMask.StringLength > _maxlengthecumask)
                _maxlengthecumask = modulefunction.EcuMask.StringLength;
            if (modulefunction.Keyword.Length > _maxlengthkeyword)
                _maxlengthkeyword = modulefunction.Keyword.Length;
            // Translation may be null on a function, unlike Keyword, which must be non-null here.
            if (modulefunction.Translation != null && modulefunction.Translation.Length > _maxlengthtranslation)
                _maxlengthtranslation = modulefunction.Translation.Length;

            // Parameters already attached to the function widen the parameter columns too.
            if (modulefunction.ModuleParameters.MaxLengthHexCode > _maxlengthparameterhexcode)
                _maxlengthparameterhexcode = modulefunction.ModuleParameters.MaxLengthHexCode;
            if (modulefunction.ModuleParameters.MaxLengthEcuData > _maxlengthparameterecudata)
                _maxlengthparameterecudata = modulefunction.ModuleParameters.MaxLengthEcuData;
            if (modulefunction.ModuleParameters.MaxLengthKeyword > _maxlengthparameterkeyword)
                _maxlengthparameterkeyword = modulefunction.ModuleParameters.MaxLengthKeyword;
            if (modulefunction.ModuleParameters.MaxLengthTranslation > _maxlengthparametertranslation)
                _maxlengthparametertranslation = modulefunction.ModuleParameters.MaxLengthTranslation;
        }

        /// <summary>
        /// Adds the specified module parameter.
        /// </summary>
        /// <param name="moduleparameter">The <see cref="ModuleParameter"/> object to add.</param>
        public void Add(ModuleParameter moduleparameter)
        {
            // Parameters attach to the most recently added function; an empty collection throws
            // here.
            this[Count - 1].ModuleParameters.Add(moduleparameter);

            if (moduleparameter.HexCode.StringLength > _maxlengthparameterhexcode)
                _maxlengthparameterhexcode = moduleparameter.HexCode.StringLength;
            if (moduleparameter.EcuData.StringLength > _maxlengthparameterecudata)
                _maxlengthparameterecudata = moduleparameter.EcuData.StringLength;
            if (moduleparameter.Keyword.Length > _maxlengthparameterkeyword)
                _maxlengthparameterkeyword = moduleparameter.Keyword.Length;
            // Translation is read without a null check, so a parameter must have one.
            if (moduleparameter.Translation.Length > _maxlengthparametertranslation)
                _maxlengthparametertranslation = moduleparameter.Translation.Length;
        }

        /// <summary>
        /// Adds the specified module parameter continuation by parsing and appending the continuation data to the ecu data of the continued module parameter.
        /// </summary>
        /// <param name="moduleparametercontinuation">The <see cref="ModuleParameterContinuation"/> object to parse and add.</param>
        public void Add(ModuleParameterContinuation moduleparametercontinuation)
        {
            // A continuation extends the last parameter of the last function, so both must exist.
            ModuleParameter moduleparameter = this[Count - 1].ModuleParameters[this[Count - 1].ModuleParameters.Count - 1];
            moduleparameter.EcuDataAppend(moduleparametercontinuation.EcuData);

            // Appending can only lengthen the ecu data, so only that width needs updating.
            if (moduleparameter.EcuData.StringLength > _maxlengthparameterecudata)
                _maxlengthparameterecudata = moduleparameter.EcuData.StringLength;
        }

        /// <summary>
        /// Determines whether the collection contains an element with the specified keyword.
        /// </summary>
        /// <param name="functionkeyword">The keyword to locate in the collection.</param>
        /// <returns>true if the collection contains an element with the specified keyword; otherwise, false.</returns>
        public bool Contains(string functionkeyword)
        {
            return CountElements(functionkeyword) > 0;
        }

        /// <summary>
        /// Determines whether the collection contains an element with the specified hex code.
        /// </summary>
        /// <param name="hexcode">The hex code to locate in the collection.</param>
        /// <returns>true if the collection contains an element with the specified hex code; otherwise, false.</returns>
        public bool Contains(HexCode hexcode)
        {
            return CountElements(hexcode) > 0;
        }

        /// <summary>
        /// Determines the number of occurences of elements with the specified keyword.
        /// </summary>
        /// <param name="functionkeyword">The keyword to locate in the collection.</param>
        /// <returns>The number of occurences of elements with the specified keyword.</returns>
        public int CountElements(string functionkeyword)
        {
            return this.Count(modulefunction => modulefunction.Keyword == functionkeyword);
        }

        /// <summary>
        /// Determines the number of occurences of elements with the specified hex code.
        /// </summary>
        /// <param name="hexcode">The hex code to locate in the collection.</param>
        /// <returns>The number of occurences of elements with the specified hex code.</returns>
        public int CountElements(HexCode hexcode)
        {
            return this.Count(modulefunction => modulefunction.HexCode == hexcode);
        }

        /// <summary>
        /// Gets the number of groups.
        /// </summary>
        public int GroupCount
        {
            get
            {
                // Groups 6, 7 and 8 are all counted as groups.
                if (_groupcount == -1)
                    _groupcount = this.Count(modulefunction => modulefunction.Type == Types.Group6 || modulefunction.Type == Types.Group7 || modulefunction.Type == Types.Group8);
                return _groupcount;
            }
        }

        /// <summary>
        /// Gets the number of properties.
        /// </summary>
        public int PropertyCount
        {
            get
            {
                if (_propertycount == -1)
                    _propertycount = this.Count(modulefunction => modulefunction.Type == Types.Property);
                return _propertycount;
            }
        }

        /// <summary>
        /// Gets the number of unoccupied functions.
        /// </summary>
        public int UnoccupiedCount
        {
            get
            {
                if (_unoccupiedcount == -1)
                    _unoccupiedcount = this.Count(modulefunction => modulefunction.Type == Types.Unoccupied);
                return _unoccupiedcount;
            }
        }

        /// <summary>
        /// Gets the number of functions.
        /// </summary>
        public int FunctionCount
        {
            get
            {
                if (_functioncount == -1)
                    _functioncount = this.Count(modulefunction => modulefunction.Type == Types.Function);
                return _functioncount;
            }
        }

        /// <summary>
        /// Gets the number of unresolved functions.
        /// </summary>
        public int UnresolvedCount
        {
            get
            {
                if (_unresolvedcount == -1)
                    _unresolvedcount = this.Count(modulefunction => modulefunction.Unresolved);
                return _unresolvedcount;
            }
        }

        /// <summary>
        /// Gets the number of unresolved parameters.
        /// </summary>
        public int UnresolvedParametersCount
        {
            get
            {
                if (_unresolvedparameterscount == -1)
                {
                    // Computed once from the parameters present now; later parameter additions are
                    // not reflected.
                    _unresolvedparameterscount = 0;
                    foreach (ModuleFunction modulefunction in this)
                    {
                        _unresolvedparameterscount += modulefunction.ModuleParameters.UnresolvedCount;
                    }
                }
                return _unresolvedparameterscount;
            }
        }

        /// <summary>
        /// Gets the number of multi words.
        /// </summary>
        public int MultiWordCount
        {
            get
            {
                if (_multiwordcount == -1)
                    _multiwordcount = this.Count(modulefunction => modulefunction.MultiWord);
                return _multiwordcount;
            }
        }

        /// <summary>
        /// Gets the total number of custom module parameters for all module functions.
        /// </summary>
        public int CustomParametersCount
        {
            get
            {
                if (_customparameterscount == -1)
                {
                    _customparameterscount = 0;
                    foreach (ModuleFunction modulefunction in this)
                    {
                        _customparameterscount += modulefunction.ModuleParameters.CustomCount;
                    }
                }
                return _customparameterscount;
            }
        }

        /// <summary>
        /// Creates a new <see cref="ModuleFunctions"/> object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ModuleFunctions"/> object that is a copy of this instance.</returns>
        public object Clone()
        {
            // The copy keeps the Nettodata flag; widths are rebuilt by InsertItem as the cloned
            // functions are added.
            ModuleFunctions modulefunctions = new ModuleFunctions(Nettodata);
            foreach (ModuleFunction modulefunction in this)
            {
                modulefunctions.Add((ModuleFunction) modulefunction.Clone());
            }
            return modulefunctions;
        }
    }
}
