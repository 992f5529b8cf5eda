/*
 * Exposes and edits the interactive form of the wrapped Doc. Settings are stored as info keys on
 * that document, and the top-level field list is built lazily and cached until Stamp or Clear
 * resets it. The indexer resolves dotted full names and inserts fields by them. Each Add method
 * builds an annotation or field object, places it through the indexer setter, then fills in its
 * field entries. The setter first calls Create, so the AcroForm dictionary with its Fields array
 * and default fonts exists. Check box and radio appearances are built once on demand, and Stamp
 * and Remove walk field trees to flatten or unlink them.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.IO.Compression;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using WebAlvetor.ABCpdf14.Internal;
using System;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.JavaScript;

namespace WebAlvetor.ABCpdf14{
    /// <summary>
    /// XForm Class.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F4415161-8E36-4664-A9AD-EF13D285CD6D")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(WebAlvetor.ABCpdf14.Internal.IXForm))]
    [ProgId("ABCpdf14.XForm")]
    [Category("Component")]
    [Description("XForm Class.")]
    public class XForm : WebAlvetor.ABCpdf14.Internal.IXForm
    {

        /// <summary>
        /// Owning document; every read and write in this class goes through it and its object soup.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Doc mDoc;
        /// <summary>
        /// Cached top-level field collection built by the Fields getter; Stamp and Clear set it to
        /// null so the next access rebuilds it from the document.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Fields mFields;
        /// <summary>
        /// Built together with the off appearance by SetupCheckBoxAppearances the first time either
        /// is requested.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FormXObjectElement mYesCheckBoxAppearance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FormXObjectElement mOffCheckBoxAppearance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FormXObjectElement mYesRadioBtnAppearance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FormXObjectElement mOffRadioBtnAppearance;
        /// <summary>
        /// Snapshot of full field names taken on the first read of Fields and dropped by Clear.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string[] mAllNames;

        /// <summary>
        /// Text shown in the ZaDb font by the on check box appearance; the off appearance draws "8"
        /// in the same place.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string YesCheckBoxCharacter = "4";

        /// <summary>
        /// Only stores the document; fields, names and appearances are all created later when first
        /// needed.
        /// </summary>
        internal XForm(Doc inDoc)
        {
            mDoc = inDoc;
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        WebAlvetor.ABCpdf14.Internal.IComFactory WebAlvetor.ABCpdf14.Internal.IXForm.ComFactory
        {
            // Returns the shared factory instance rather than one per form.
            get { return WebAlvetor.ABCpdf14.Internal.ComFactory.Instance; }
        }


        /// <summary>
        /// All top level fields in the form.
        /// </summary>
        [Category("Settings")]
        [Description("All top level fields in the form.")]
        public virtual Fields Fields
        {
            get{
                // The names snapshot is taken once and kept until Clear.
                if(mAllNames==null)mAllNames=mDoc.ObjectSoup.Catalog.GetFieldNames();
                if(mFields==null){
                    // If Field.Create returns null, null is returned and mFields stays null, so
                    // the next read tries again.
                    Field obj=Field.Create(mDoc.Root,mDoc.ObjectSoup);
                    mFields=obj!=null ? new Fields(obj) : null;
                }
                return mFields;
            }
        }

        /// <summary>
        /// Whether values should be formatted before insertion into fields.
        /// </summary>
        [Category("Settings")]
        [Description("Whether values should be formatted before insertion into fields.")]
        public virtual bool FormatFields
        {
            // Stored as document info on object 0, so the value lives in the Doc rather than in
            // this object.
            get{ return mDoc.GetInfoBool(0,"ABCUseDocFormatFieldJS"); }
            set{ mDoc.SetInfo(0,"ABCUseDocFormatFieldJS",value); }
        }



        /// <summary>
        /// The format provider for formatting dates and times.
        /// </summary>
        [Category("Settings")]
        [Description("The format provider for formatting dates and times.")]
        public virtual System.IFormatProvider DateTimeFormat
        {
            // The getter reads the document field directly while the setter goes through
            // SetFormDateTimeFormat.
            get { return mDoc.mFormDateTimeFormat; }
            set { mDoc.SetFormDateTimeFormat(value); }
        }

        /// <summary>
        /// Whether field appearances should be pre-generated.
        /// </summary>
        [Category("Settings")]
        [Description("Whether field appearances should be pre-generated.")]
        public virtual bool GenerateAppearances
        {
            get{ return mDoc.GetInfoBool(0,"ABCFormGenerateAppearances"); }
            set{ mDoc.SetInfo(0,"ABCFormGenerateAppearances",value); }
        }

        /// <summary>
        /// Whether the viewer should automatically regenerate field appearances.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the viewer should automatically regenerate field appearances.")]
        public virtual bool NeedAppearances
        {
            get{ return mDoc.GetInfoBool(0,"NeedAppearances"); }
            set{ mDoc.SetInfo(0,"NeedAppearances",value); }
        }

        /// <summary>
        /// Whether the viewer should run JavaScript field calculations.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the viewer should run JavaScript field calculations.")]
        public virtual bool UseFieldScript
        {
            get{ return mDoc.GetInfoBool(0,"UseFieldScript"); }
            set{ mDoc.SetInfo(0,"UseFieldScript",value); }
        }

        /// <summary>
        /// The full names of all the fields in the document.
        /// </summary>
        [Category("Settings")]
        [Description("The full names of all the fields in the document.")]
        public string[] GetFieldNames()
        {
            // Unlike Fields this is not cached; the catalog is queried again on every call.
            return mDoc.ObjectSoup.Catalog.GetFieldNames();
        }

        /// <summary>
        /// Gets or sets a particular field referenced by full name.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets a particular field referenced by full name.")]
        public Field this[string name]
        {
            // Walks the name one segment at a time, for example "a.b.c" looks up "a" among
            // top-level Fields, then "b" in a's Kids, then "c" in b's Kids; the first missing
            // segment stops the walk and null is returned.
            get{
                Field obj=null;
                string[] parts=name.Split(new char[]{'.'});
                for(int i=0;i<parts.Length;i++){
                    obj= i==0 ? Fields[parts[i]] : obj.Kids[parts[i]];
                    if(obj==null)break;
                }
                return obj;
            }
            // Ensures the AcroForm structure, walks every segment but the last and creates a bare
            // /Field for any missing one, then renames value to the last segment and adds it to
            // that level; for "a.b" with no "a", a new "a" is created at top level and value
            // becomes its kid "b".
            set{
                Create();
                string[] parts;
                int i;
                Fields flist=Fields;
                parts=name.Split(new char[]{'.'});
                for(i=0;i<parts.Length-1;i++){
                    Field obj=flist[parts[i]];
                    if(obj==null){
                        // Intermediate nodes are plain /Field objects with no widget or page.
                        IndirectObject io=mDoc.ObjectSoup[mDoc.AddObject("/Field")];
                        obj=Field.Create(io.ID,io.Soup);
                        flist[parts[i]]=obj;
                    }
                    flist=obj.Kids;
                }

                string sub=parts[parts.Length-1];
                // The value's existing partial name is overwritten by the last segment.
                value.PartialName=sub;
                flist.Add(value);
            }
        }

        /// <summary>
        /// Run JavaScript code.
        /// </summary>
        [Category("Operation")]
        [Description("Run JavaScript code.")]
        public string RunJS(string js,JSOptions options)
        {
            // Null, empty or whitespace-only script returns null without running anything.
            if(string.IsNullOrWhiteSpace(js))return null;
            // Default options are used when none are given; the script runs against the native
            // document with this Doc passed along.
            var result=JSUtils.RunJS<JSCallInfo,JSValue>(mDoc.mDoc,js,options ?? new JSOptions(),mDoc);
            // Keeps the Doc reachable until the call through mDoc.mDoc has returned.
            GC.KeepAlive(mDoc);
            return result;
        }

        /// <summary>
        /// Stamp all fields into the document.
        /// </summary>
        [Category("Settings")]
        [Description("Stamp all fields into the document.")]
        public void Stamp()
        {
            mDoc.GetInfo(mDoc.Root,"ABCFormGenerateAppearances");

            // fl receives every field in each tree, and used holds IDs already taken so a field
            // reached twice is stamped once.
            List<Field> fl=new List<Field>();
            HashSet<int> used=new HashSet<int>();
            foreach(Field f in Fields){
                Field.GetAllKidsAsFields(f,100,used,fl);
                // The top-level field is appended after its descendants, unless it was already
                // collected or has ID 0.
                if(f!=null && !used.Contains(f.ID) && f.ID!=0){
                    used.Add(f.ID);
                    fl.Add(f);
                }
            }

            // IDs of fields whose StampSelf returns true are gathered first and deleted only after
            // the loop, so no object is deleted while the list is still being stamped.
            List<int> ftd=new List<int>();
            foreach(Field f in fl){
                if(f!=null && f.ID!=0){
                    if(f.StampSelf())ftd.Add(f.ID);
                }
            }
            foreach(int fid in ftd)mDoc.Delete(fid);
            // The cache may hold fields that were just deleted, so it is dropped and rebuilt on
            // next access.
            mFields=null;
        }

        /// <summary>Fields are always current so this method is no longer needed. Calling it will not do anything.</summary>
        [Obsolete("Fields are always current so this method is no longer needed. Calling it will not do anything.")]
        public void Refresh(){
        }


        /// <summary>
        /// Clear our current fields list.
        /// </summary>
        internal void Clear()
        {
            // Forces both the field list and the name snapshot to be reread from the document.
            mFields=null;
            mAllNames=null;
        }


        /// <summary>
        /// Make fields unique across pages, duplicating fields if necessary.
        /// </summary>
        [Category("Settings")]
        [Description("Make fields unique across pages, duplicating fields if necessary.")]
        public void MakeFieldsUnique()
        {
            MakeFieldsUnique(null);
        }

        /// <summary>
        /// Make fields unique across pages, duplicating fields if necessary.
        /// </summary>
        [Category("Settings")]
        [Description("Make fields unique across pages, duplicating fields if necessary.")]
        public void MakeFieldsUnique(string token)
        {
            // A null token falls back to "_C" before the native call.
            mDoc.mDoc.MakeFieldsUnique(token ?? "_C");
            GC.KeepAlive(mDoc);
        }


        /// <summary>
        /// Add a particular type of resource.
        /// </summary>
        /// <param name="type">Type of resource&#59; should be one of Font&#44; Encoding&#44; ColorSpace&#44; ExtGState&#44; Pattern&#44; Shading&#44; ProcSet&#44; XObject&#44; Properties.</param>
        /// <param name="name">Resource name&#44; with initial forward slash.</param>
        [Category("Operation")]
        [Description("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource,string type,string name)
        {
            Catalog cat=mDoc.ObjectSoup.Catalog;
            // Adds the resource under a catalog path formed by joining two strings from am.bkh
            // with a slash, and returns whatever AddResourceInternal returns.
            return cat.AddResourceInternal(cat,resource,am.bkh(-420746284)+"/"+am.bkh(-420804902),type,name);
        }


        #region private those things
        /// <summary>
        /// Each of these four getters runs its setup method first, so the returned element is built
        /// on first use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement YesRadioBtnAppearance{
            get{
                SetupRadioButtonAppearances();
                return mYesRadioBtnAppearance;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement OffRadioBtnAppearance{
            get{
                SetupRadioButtonAppearances();
                return mOffRadioBtnAppearance;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement YesCheckBoxAppearance{
            get{
                SetupCheckBoxAppearances();
                return mYesCheckBoxAppearance;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement OffCheckBoxAppearance{
            get{
                SetupCheckBoxAppearances();
                return mOffCheckBoxAppearance;
            }
        }

        private void SetupCheckBoxAppearances()
        {
            // Both appearances are rebuilt if either is missing, so the pair always shares one
            // font object; the font is added only when a rebuild happens.
            if(mYesCheckBoxAppearance==null || mOffCheckBoxAppearance==null){
                int font=mDoc.AddFont(FormDefaults.Font_ZapfDingbats);
                // Both 20 by 20 appearances bind resource name ZaDb to the added font and draw the
                // same path; they differ only in the character shown, YesCheckBoxCharacter here
                // and "8" for off.
                mYesCheckBoxAppearance=MakeFormXObjectElement(XRect.FromSides(0,0,20,20),null,0,"ZaDb",font,string.Format("2 w q 1 J 1 j 0 0 0 0 k 3.6 4 m 9.2 4 l 11.8 15.2 l 16.48 18.32 l 14.96 14.16 l 15.76 14.8 l 14.96 14.16 l 5.28 4 l 2 4 l 7.2 7.68 l 7.04 10.8 l 3.119999 11.36 l 7.44 9.84 l Q"+Environment.NewLine+" q 0.1 w BT /ZaDb 20 Tf {0} Tj ET Q",YesCheckBoxCharacter));
                mOffCheckBoxAppearance=MakeFormXObjectElement(XRect.FromSides(0,0,20,20),null,0,"ZaDb",font,string.Format("2 w q 1 J 1 j 0 0 0 0 k 3.6 4 m 9.2 4 l 11.8 15.2 l 16.48 18.32 l 14.96 14.16 l 15.76 14.8 l 14.96 14.16 l 5.28 4 l 2 4 l 7.2 7.68 l 7.04 10.8 l 3.119999 11.36 l 7.44 9.84 l Q"+Environment.NewLine+" q 0.1 w BT /ZaDb 20 Tf {0} Tj ET Q","8"));
            }
        }

        private void SetupRadioButtonAppearances()
        {
            if(mYesRadioBtnAppearance==null || mOffRadioBtnAppearance==null){
                // The current rect and color are saved and restored afterwards, so drawing these
                // temporary ovals leaves the caller's drawing state unchanged.
                string rect=mDoc.Rect.String;

                mDoc.Rect.String="0 0 19 20";
                // The oval is drawn only to read its content stream, then its object is deleted;
                // the outline uses whatever color is current at this point.
                int id1=mDoc.AddOval(false);
                string app1=mDoc.GetInfo(id1,"Resources.XObject.FRM.Stream");
                mDoc.Delete(id1);

                string color=mDoc.Color.String;
                mDoc.Color.String="0 0 1";
                mDoc.Rect.String="3 3 13 13";
                // The filled inner oval in rect 3 3 13 13 is drawn with color "0 0 1" and its
                // stream captured the same way.
                id1=mDoc.AddOval(true);
                string app2=mDoc.GetInfo(id1,"Resources.XObject.FRM.Stream");
                mDoc.Delete(id1);

                mDoc.Color.String=color;
                mDoc.Rect.String=rect;
                // The on appearance is outline plus inner dot concatenated, the off appearance is
                // the outline alone; neither gets a font resource.
                mYesRadioBtnAppearance=MakeFormXObjectElement(XRect.FromSides(0,0,20,20),null,0,null,0,app1+app2);
                mOffRadioBtnAppearance=MakeFormXObjectElement(XRect.FromSides(0,0,20,20),null,0,null,0,app1);
            }
        }

        /// <summary>
        /// A null image or resource name adds no dictionary, an empty name adds an empty
        /// dictionary, and a non-empty name adds one entry referring to object imgid or resid.
        /// </summary>
        private FormXObjectElement MakeFormXObjectElement(XRect pos,string imgname,int imgid,string resname,int resid,string stream)
        {
            FormXObject xobj=(FormXObject)mDoc.ObjectSoup[mDoc.AddObject("/XObject")];
            FormXObjectElement foe=new FormXObjectElement(xobj);
            foe.EntryBBox.SetRect(pos);
            if(imgname!=null){
                foe.EntryResources.EntryXObject=new DictElement<XObjectElement>(foe,CreationOptions.Default);
                if(imgname.Length>0)foe.EntryResources.EntryXObject[imgname]=new XObjectElement(mDoc.ObjectSoup[imgid]);
            }
            if(resname!=null){
                foe.EntryResources.EntryFont=new DictElement<FontElement>(foe,CreationOptions.Default);
                if(resname.Length>0)foe.EntryResources.EntryFont[resname]=new FontElement(mDoc.ObjectSoup[resid]);
            }
            xobj.SetText(stream);
            // Streams longer than 64 are flate-compressed; shorter ones stay as plain text.
            if(xobj.Length>64)xobj.CompressFlate();
            return foe;
        }

    #endregion private those things

        /// <summary>
        /// Create the infrastructure necessary for fields: AcroForm&#91;Fields&#44; DR&#91;Font&#93;&#93;.
        /// </summary>
        public void Create()
        {
            // Each missing level of AcroForm, Fields, DR and DR Font is created and existing ones
            // are kept, so repeated calls add nothing new; AcroForm is created as an indirect
            // object.
            CatalogElement root=new CatalogElement(mDoc.ObjectSoup.Catalog);
            if(root.EntryAcroForm==null)root.EntryAcroForm=new InteractiveFormElement(root,CreationOptions.Indirect);
            if(root.EntryAcroForm.EntryFields==null)root.EntryAcroForm.EntryFields=new ArrayElement<FieldElement>(root,CreationOptions.Default);
            if(root.EntryAcroForm.EntryDR==null)root.EntryAcroForm.EntryDR=new ResourceElement(root,CreationOptions.Default);
            if(root.EntryAcroForm.EntryDR.EntryFont==null)root.EntryAcroForm.EntryDR.EntryFont=new DictElement<FontElement>(root,CreationOptions.Default);

            DictAtom dict=root.EntryAcroForm.EntryDR.EntryFont.DictAtom;
            // Cour, Helv and ZaDb are added only when that name is not already in the DR font
            // dictionary, so existing entries are never replaced.
            if(!dict.Contains("Cour"))AddResource(mDoc.ObjectSoup[mDoc.AddFont(FormDefaults.Font_Courier,LanguageType.Latin)],"Font","Cour");
            if(!dict.Contains("Helv"))AddResource(mDoc.ObjectSoup[mDoc.AddFont(FormDefaults.Font_Helvetica,LanguageType.Latin)],"Font","Helv");
            if(!dict.Contains("ZaDb"))AddResource(mDoc.ObjectSoup[mDoc.AddFont(FormDefaults.Font_ZapfDingbats,LanguageType.Latin)],"Font","ZaDb");

            if(root.EntryAcroForm.EntryFields.Ref!=null)root.EntryAcroForm.EntryFields=root.EntryAcroForm.EntryFields;
        }

        /// <summary>
        /// Makes io the parent of the given kids and moves shared entries up to it; for kids A and
        /// B where A has FT Btn, the node ends with FT Btn and Kids A, B while A loses its FT.
        /// </summary>
        private void SetupParent(IndirectObject io,List<IndirectObject> kids)
        {
            FieldElement feNode=new FieldElement(io);
            int feNodeID=feNode.Object.ID;
            // With no kids, or only the node itself, Kids is removed and nothing else changes.
            if(kids.Count==0 || (kids.Count==1 && kids[0].ID==feNodeID)){
                feNode.EntryKids=null;
                return;
            }
            feNode.EntryKids=new ArrayElement<FieldElement>(feNode,CreationOptions.Default);

            string ft=null;
            Element dv=null;

            foreach(IndirectObject obj in kids){
                FieldElement theKid=new FieldElement(obj);
                // The node is never added as its own kid, but it still passes through the copy and
                // clear steps below.
                if(theKid.Object.ID!=feNodeID){
                    theKid.EntryParent=feNode;
                    feNode.EntryKids.Add(theKid);
                }
                // copy these from the first kid
                if(ft==null)ft=theKid.EntryFT;
                if(dv==null)dv=theKid.EntryDV;
                // get rid of these from all kids
                theKid.EntryFT=null;
                // V is removed from every kid and is not copied to the parent; callers set the
                // parent's V afterwards.
                theKid.EntryV=null;
                theKid.EntryDV=null;
            }

            // if the parent node has a type, could be a group, copy it from one of the kids
            if(ft!=null)feNode.EntryFT=ft;
            if(dv!=null)feNode.EntryDV=dv;
        }

        /// <summary>
        /// Add a combo box field.
        /// </summary>
        public Field AddComboBoxField(XRect rect,string name){ return AddChoiceField("Ch",rect,name); }
        /// <summary>
        /// Add a list box field.
        /// </summary>
        public Field AddListBoxField(XRect rect,string name){ return AddChoiceField("Lb",rect,name); }
        private Field AddChoiceField(string type,XRect rect,string name)
        {
            // Any type other than "Ch" or "Lb" returns null before anything is created.
            if(type!="Ch" && type!="Lb")return null;

            ChoiceFieldAnnotation ch=new ChoiceFieldAnnotation(mDoc,rect);
            Field obj=Field.Create(ch.ID,ch.Soup);
            // The field is placed in the tree before its entries are set; both kinds get FT "Ch"
            // and differ only in Ff.
            this[name]=obj;

            FieldElement fe=new FieldElement(obj);
            fe.EntryFT="Ch";
            // List boxes leave Ff at 0.
            fe.EntryFf=type=="Ch" ? (int)Field.FieldFlags.Combo : 0;
            fe.EntryDA=FormDefaults.Widget_DAVal;

            // the new object has no options
            obj.SetOptions(new string[]{},new int[]{0});

            return obj;
        }

        /// <summary>
        /// Add a group field.
        /// </summary>
        public Field AddGroupField(List<IndirectObject> kids,string name,string value)
        {
            // An empty kids list throws before any object is added to the document.
            if(kids.Count==0)throw new Exception(Localization.Strings.Exception.FormGroupNoKids);
            Field obj=Field.Create(mDoc.AddObject("/Field"),mDoc.ObjectSoup);
            this[name]=obj;

            SetupParent(obj,kids);
            FieldElement feSelf=new FieldElement(obj);
            // The group's value is stored as a string atom on the group node itself, after
            // SetupParent has cleared V from the kids.
            feSelf.EntryV=new Element(new StringAtom(value),obj);

            return obj;
        }

        /// <summary>
        /// Add a text field.
        /// </summary>
        public Field AddTextField(XRect rect,string name,string text)
        {
            TextFieldAnnotation tf=new TextFieldAnnotation(mDoc,rect);
            Field obj=Field.Create(tf.ID,tf.Soup);
            // With a null name the field is created but not placed in the field tree.
            if(name!=null)this[name]=obj;

            FieldElement fe=new FieldElement(obj);
            fe.EntryFT="Tx";
            // Q = 1 centres the text.
            fe.EntryFf=(int)Field.FieldFlags.Multiline;
            fe.EntryQ=1;
            fe.EntryDA=FormDefaults.Widget_DAVal;

            if(text!=null)fe.EntryV=new Element(new StringAtom(text),obj);

            return obj;
        }

        /// <summary>
        /// Add a button field.
        /// </summary>
        public Field AddButton(XRect rect,string name,string caption)
        {
            ButtonAnnotation tf=new ButtonAnnotation(mDoc,rect,caption);
            Field obj=Field.Create(tf.ID,tf.Soup);
            this[name]=obj;

            FieldElement fe=new FieldElement(obj);
            fe.EntryFT="Btn";
            fe.EntryFf=(int)Field.FieldFlags.Pushbutton;
            // Push buttons get a fixed Helvetica default appearance string rather than
            // FormDefaults.Widget_DAVal.
            fe.EntryDA="/Helv 12 Tf 0 g";

            return obj;
        }

        /// <summary>
        /// Add a check box field.
        /// </summary>
        public Field AddCheckbox(XRect rect,string name,bool value)
        {
            CheckBoxAnnotation tf=new CheckBoxAnnotation(mDoc,rect,value);
            Field obj=Field.Create(tf.ID,tf.Soup);
            this[name]=obj;

            FieldElement fe=new FieldElement(obj);
            fe.EntryFT="Btn";
            // The annotation and the field value are both driven by the same bool, giving name Y
            // or N.
            fe.EntryV=new Element(new NameAtom(value ? "Y" : "N"),fe.Host);

            return obj;
        }

        /// <summary>
        /// Add mutually exclusive radio buttons.
        /// </summary>
        public Field AddRadioButtonGroup(XRect[] rects,string names,int selected)
        {
            // Kids are named by their index; with three rects and selected 1 they are "0", "1",
            // "2", kid "1" starts on and the parent V is /1.
            List<IndirectObject> kids=new List<IndirectObject>();
            for(int i=0;i<rects.Length;i++){
                RadioButtonAnnotation rad=new RadioButtonAnnotation(mDoc,rects[i],i.ToString(),i==selected);
                kids.Add(rad);
            }

            // The parent is placed by name before SetupParent links the kids, so the kids sit
            // under an already named node.
            Field obj=Field.Create(mDoc.AddObject("/Field"),mDoc.ObjectSoup);
            this[names]=obj;
            SetupParent(obj,kids);
            FieldElement feSelf=new FieldElement(obj);
            feSelf.EntryFT="Btn";
            feSelf.EntryFf=(int)Field.FieldFlags.Radio;
            // V is written from selected as given, even when it matches no kid index.
            feSelf.EntryV=new Element(new NameAtom(selected.ToString()),feSelf.Host);

            return obj;
        }

        /// <summary>
        /// Add a digital signature field.
        /// </summary>
        public Signature AddSignature(XRect rect,string name,bool minimal=false)
        {
            // A signature widget needs a real current page, so anything else throws before the
            // document is touched.
            if(!(mDoc.ObjectSoup[mDoc.Page] is Page))throw new Exception(Localization.Strings.Exception.SigPageInvalid);

            // Any pending signature found by FindSignatureToSign is committed before the new field
            // is added.
            Signature sig0=Signature.FindSignatureToSign(mDoc);
            if(sig0!=null)sig0.Commit();

            Create();
            CatalogElement rt=new CatalogElement(mDoc.ObjectSoup.Catalog);
            // A full signature sets SigFlags to 3; minimal mode only clears an existing SigFlags
            // that equals 0.
            if(!minimal) rt.EntryAcroForm.EntrySigFlags=3;
            else if(rt.EntryAcroForm.EntrySigFlags != null && rt.EntryAcroForm.EntrySigFlags == 0)rt.EntryAcroForm.EntrySigFlags=null; // clear it out if everything is set to default

            int id3=mDoc.AddObject("/Annot");
            WidgetAnnotationElement widget=new WidgetAnnotationElement(mDoc.ObjectSoup[id3]);
            SignatureFieldElement sigField=(SignatureFieldElement)widget.FieldElement;

            // Minimal signatures get no /Sig value dictionary; full ones get a new one as V.
            if(!minimal){
                int id1=mDoc.AddObject("/Sig");
                SignatureElement elm=new SignatureElement(mDoc.ObjectSoup[id1]);
                sigField.EntryV=elm;
            }

            // Field.Create on the widget is cast to Signature, and rect and page are set only
            // after the field is placed by name.
            Signature sig=(Signature)Field.Create(id3,mDoc.ObjectSoup);
            this[name]=sig;
            sig.Rect=rect;
            ((WidgetAnnotation)sigField.Object).Page=mDoc.ObjectSoup[mDoc.Page] as Page;

            return sig;
        }

        /// <summary>
        /// Add a document timestamp signature field.
        /// </summary>
        public Signature AddDocTimestamp(){
            // Tries Timestamp1, Timestamp2 and so on, checking top-level Fields only; if
            // Timestamp1 exists the new field is Timestamp2.
            string basename="Timestamp";
            for(int idx=1;;++idx){
                string name=basename+idx.ToString();
                if(mDoc.Form.Fields[name]==null)return AddDocTimestamp(name);
            }
        }
        
        /// <summary>
        /// Add a document timestamp signature field.
        /// </summary>
        public Signature AddDocTimestamp(string name)
        {
            // Follows the full AddSignature path but always sets SigFlags to 3, always adds a /Sig
            // value and sets no rect.
            if(!(mDoc.ObjectSoup[mDoc.Page] is Page))throw new Exception("The current page is not valid for a document timestamp.");

            Signature sig0=Signature.FindSignatureToSign(mDoc);
            if(sig0!=null)sig0.Commit();

            Create();
            CatalogElement rt=new CatalogElement(mDoc.ObjectSoup.Catalog);
            rt.EntryAcroForm.EntrySigFlags=3;

            int id3=mDoc.AddObject("/Annot");
            WidgetAnnotationElement widget=new WidgetAnnotationElement(mDoc.ObjectSoup[id3]);
            SignatureFieldElement sigField=(SignatureFieldElement)widget.FieldElement;

            int id1=mDoc.AddObject("/Sig");
            SignatureElement elm=new SignatureElement(mDoc.ObjectSoup[id1]);
            sigField.EntryV=elm;

            Signature sig=(Signature)Field.Create(id3,mDoc.ObjectSoup);
            this[name]=sig;
            ((Annotation)widget.Object).Page=mDoc.ObjectSoup[mDoc.Page] as Page;

            return sig;
        }

        /// <summary>
        /// Remove a field from the document, removing all of it's sub-fields and annotations.
        /// </summary>
        public void Remove(Field field)
        {
            // Collects the field's descendant IDs plus its own, detaches its annotations from
            // their pages, then unlinks each ID from its parent list; the objects themselves are
            // not deleted here.
            var fids=new HashSet<int>();
            Field.GetAllKidsAsFields(field,100,fids,new List<Field>());
            fids.Add(field.ID);

            foreach(var a in field.GetAnnotations()){
                RemoveFromPage(mDoc,a.ID);
            }

            foreach(var fid in fids){
                RemoveFromFields(mDoc,fid);
            }
        }
        private static void RemoveFromPage(Doc doc,int aID)
        {
            // Each missing link, whether annotation, page or Annots array, ends the method
            // quietly.
            var annot=doc.ObjectSoup[aID] as Annotation;
            if(annot==null)return;
            var page=annot.Page;
            if(page==null)return;
            var annots=page.Resolve(Atom.GetItem(page.Atom,"Annots")) as ArrayAtom;
            if(annots==null)return;
            RemoveByID(annots,aID);
        }
        private static void RemoveFromFields(Doc doc,int fID)
        {
            ArrayAtom fl=null;
            var cat=doc.ObjectSoup.Catalog;
            var field=doc.ObjectSoup[fID];
            //  if the field has a parent, remove from it's kids
            var parent=cat.ResolveObj(Atom.GetItem(field.Atom,"Parent"));
            if(parent==null){
                //  if the field has no parent, then it's a child of the root element (might not be actually)
                var acro=cat.Resolve(Atom.GetItem(cat.Atom,"AcroForm"));
                fl=cat.Resolve(Atom.GetItem(acro,"Fields")) as ArrayAtom;
            }else{
                fl=parent.Resolve(Atom.GetItem(parent.Atom,"Kids")) as ArrayAtom;
            }
            if(fl!=null){
                RemoveByID(fl,fID);
                // Parent is removed only when a containing list was found and searched.
                Atom.RemoveItem(field.Atom,"Parent");
            }
        }
        /// <summary>
        /// Removes only the first reference with the given ID and returns whether one was found.
        /// </summary>
        private static bool RemoveByID(ArrayAtom list,int fID)
        {
            if(list!=null){
                for(int i=0;i<list.Count;++i){
                    var ar=list[i] as RefAtom;
                    if(ar!=null && ar.ID==fID){
                        ListRemove(list,i);
                        return true;
                    }
                }
            }
            return false;
        }
        private static void ListRemove(ArrayAtom list,int idx)
        {
            // Index 0 is removed by copying the array, clearing it and re-adding from the second
            // item, so [r1, r2, r3] becomes [r2, r3]; other indexes use RemoveAt.
            if(idx==0){
                var clone=new Atom[list.Count];
                list.CopyTo(clone,0);
                list.Clear();
                for(int i=1;i<clone.Length;++i)list.Add(clone[i]);
            }else list.RemoveAt(idx);
        }

        /// <summary>
        /// Converts a field (with no kids) into a group field, copying relevant information to the new child.
        /// </summary>
        /// <param name="inField">The field that should become a group field node.</param>
        /// <returns>True if a conversion took place, false otherwise.<see cref="WebAlvetor.ABCpdf14.Objects.Field"/></returns>
        public bool MakeFieldIntoGroup(Field inField)
        {
            // inField only selects a level, its parent's Kids or the top-level Fields; every name
            // shared by two or more siblings there gets a new group node, and the method returns
            // true if any group was made.
            bool result=false;
            var io=mDoc.ObjectSoup[mDoc.Root];
            FieldElement node=new FieldElement(inField);
            var group=node.EntryParent;
            CatalogElement cat=new CatalogElement(io);
            InteractiveFormElement form=cat.EntryAcroForm;
            var fields=group != null ? group.EntryKids : form.EntryFields;
            var info=new Dictionary<string,List<FieldElement>>();
            foreach(FieldElement fe in fields){
                if(fe!=null){
                    var name=fe.EntryT;
                    // Kids with no partial name are never grouped.
                    if(name==null)continue;
                    if(!info.ContainsKey(name))info[name]=new List<FieldElement>();
                    info[name].Add(fe);
                }
            }
            foreach(KeyValuePair<string,List<FieldElement>> de in info){
                if(de.Value.Count>1){
                    result=true;
                    // The new node is added at the same level as the siblings it replaces, with a
                    // Parent link only when that level is a group.
                    FieldElement newFE=new FieldElement(cat,CreationOptions.Default);
                    newFE.EntryKids=new ArrayElement<FieldElement>(newFE,CreationOptions.Default);
                    if(group!=null){
                        group.EntryKids.Add(newFE);
                        newFE.EntryParent=group;
                    }else{
                        form.EntryFields.Add(newFE);
                    }
                    foreach(var fe in de.Value){
                        // FT, T, TU, Ff, V and DV move from each sibling to the new node, so the
                        // last sibling with a value wins; siblings "x" and "x" become one node "x"
                        // whose kids have no T.
                        if(!string.IsNullOrEmpty(fe.EntryFT)){
                            newFE.EntryFT=fe.EntryFT;
                            fe.EntryFT=null;
                        }
                        if(!string.IsNullOrEmpty(fe.EntryT)){
                            newFE.EntryT=fe.EntryT;
                            fe.EntryT=null;
                        }
                        if(!string.IsNullOrEmpty(fe.EntryTU)){
                            newFE.EntryTU=fe.EntryTU;
                            fe.EntryTU=null;
                        }
                        if(fe.EntryFf!=null){
                            newFE.EntryFf=fe.EntryFf;
                            fe.EntryFf=null;
                        }
                        if(fe.EntryV!=null){
                            newFE.EntryV=fe.EntryV;
                            fe.EntryV=null;
                        }
                        if(fe.EntryDV!=null){
                            newFE.EntryDV=fe.EntryDV;
                            fe.EntryDV=null;
                        }
                        // Each sibling leaves the old level and is added under the new node with
                        // its Parent pointing there.
                        fields.Remove(fe);
                        newFE.EntryKids.Add(fe);
                        fe.EntryParent=newFE;
                    }
                }
            }
            return result;
        }
    }
}
