/*
 * Provides a drop-down property editor for choosing which symbol type a design uses.
 * SymbolDesignItemType<T> describes one choice and builds a fresh symbol of type T.
 * SymbolDesignValues holds the current symbol plus the list of choices and finds the selected one
 * by comparing types. SymbolDesignEditor shows SymbolDesignUserControl in the drop-down and
 * returns a new SymbolDesignValues when the control reports a symbol.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using VSynth;
using PropBag;
using Attributes;
using MIDI;

namespace SymbolLib {
    public class SymbolDesignItemType<T> : ISymbolDesignItem {
        public SymbolDesignItemType( string infoText ) : base( infoText ) { }
        public override SSymbol Symbol {
            get {
                // Every read builds a new T; the true argument allows a non-public parameterless
                // constructor. Create(false) applies the defaults of a fresh symbol before the
                // default size is set.
                SSymbol symbol = (SSymbol)Activator.CreateInstance( typeof( T ), true );
                symbol.Create( false );
                symbol.Size = symbol.DefaultSize;
                return symbol;
            }
        }
        public override Type Type { get { return typeof( T ); } }
    }

    public class SymbolDesignValues {
        public SSymbol SelectedSymbol;
        public List<ISymbolDesignItem> List;

        public SymbolDesignValues( SSymbol selectedType ) {
            SelectedSymbol = selectedType;
        }

        public SymbolDesignValues( SSymbol selectedType, params ISymbolDesignItem[] items ) : this( selectedType ) {
            List = new List<ISymbolDesignItem>();
            List.AddRange( items );
        }
        
        public int SelectedIndex {
            // Matches on exact runtime type, so a subclass does not match its base entry, and the
            // result is -1 when nothing matches. Needs List, which only the params constructor
            // sets.
            get { return List.FindIndex( delegate( ISymbolDesignItem i ) { return i.Type == SelectedSymbol.GetType(); } ); }
        }

        public ISymbolDesignItem CurrentItem {
            get {
                if( SelectedIndex == -1 ) { return null; }
                return List[ SelectedIndex ];
            }
        }

        public override string ToString() {
            if( SelectedIndex != -1 ) {
                return CurrentItem.InfoText;
            }
            return "";
        }

        /// <summary>
        /// Values that select the same symbol are equal. Mono's grid reads a property back after
        /// setting it and reports the change (PropertyValueChanged, which records the undo step)
        /// only when the value read equals the value set.
        /// </summary>
        public override bool Equals( object obj ) {
            SymbolDesignValues other = obj as SymbolDesignValues;
            return other != null && other.SelectedSymbol == SelectedSymbol;
        }

        /// <summary>
        /// The hash follows SelectedSymbol, so values that Equals treats as equal hash alike; a
        /// null symbol gives 0.
        /// </summary>
        public override int GetHashCode() {
            return SelectedSymbol == null ? 0 : SelectedSymbol.GetHashCode();
        }
    }
    public class SymbolDesignEditor : UITypeEditor {
        public override UITypeEditorEditStyle GetEditStyle( System.ComponentModel.ITypeDescriptorContext context ) {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue( System.ComponentModel.ITypeDescriptorContext context, IServiceProvider sp, object value ) {
            // A null value is treated as more than one symbol being selected, and is rejected.
            if( value == null ) throw new Exception( "Select only one Symbol!" );
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)sp.GetService(typeof(IWindowsFormsEditorService));

            SymbolDesignUserControl ctrl = new SymbolDesignUserControl( edSvc );
            SymbolDesignValues sdv = value as SymbolDesignValues;
            ctrl.SetValue( sdv );

            edSvc.DropDownControl( ctrl );

            // With no selection in the control, the incoming value is returned unchanged.
            // Otherwise the result holds only the new symbol and no choice list.
            if( ctrl.SelectedSymbol != null ) {
                sdv = new SymbolDesignValues( ctrl.SelectedSymbol );
            }
            return sdv;
        }
    }
}
