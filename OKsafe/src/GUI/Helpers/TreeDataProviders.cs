using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.Properties;


namespace cz.ralnoria.telvator.safe.GUI.Helpers
{
    /// <summary>
    /// TreeDataProviders je strom, ktery se stara o vyklresleni jednotlivych poskytovatelu a jejich aplikaci, webovych zaznamu a poznamek.
    /// </summary>
    public class TreeDataProviders : UserControl, IRecordGUIUpdater
    {

        public enum NODE_TYPE
        {
            SEARCH,
            SEARCHED_RECORD,
            DATA_PROVIDER,
            APPS,
            WEBPAGES,
            NOTES,
            REC_APP,
            REC_WEPPAGE,
            REC_NOTE
        }
        
        class NodeTextComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return String.Compare((x as TreeNode).Text, (y as TreeNode).Text);
            }
        }

        //cache, kam se ukladaji ovladane poskytnoute data
        List<IDataProvider> providers = new List<IDataProvider>();
        RecordSelectedHandler _recordSelectedHandler;
        TokenSelectedHandler _selectedHandler;
        EventHandler _loginRequire;
        TokenStatusHandler _removeRequire;
        TreeNode searchNode;

        /// <summary>
        /// Udalost vyvolana pri zmene vybraneho zaznamu
        /// </summary>
        public event RecordSelectedHandler RecordSelected
        {
            add { _recordSelectedHandler += value; }
            remove { _recordSelectedHandler -= value; }
        }

        /// <summary>
        /// Udalost vyvolana pri vybrani noveho poskytovatele u stromu
        /// </summary>
        public event TokenSelectedHandler TokenSelected
        {
            add { _selectedHandler += value; }
            remove { _selectedHandler -= value; }
        }

        /// <summary>
        /// Udalost vyvolana pri pozadavku o noveho logovani poskytovatele
        /// </summary>
        public event EventHandler ProviderLoginRequired
        {
            add { _loginRequire += value; }
            remove { _loginRequire -= value; }
        }

        /// <summary>
        /// Udalost vyvolana pri vynuceni odstraneni poskytovatele ze stromu
        /// </summary>
        public event TokenStatusHandler ProviderForcedRemoved
        {
            add { _removeRequire += value; }
            remove { _removeRequire -= value; }
        }

        /// <summary>
        /// Obsahuje mod, co se provede pri pridani noveho poskytovatele.
        /// </summary>
        public TreeDataProvidersMode ProviderMode { get; set; }

        /// <summary>
        /// ContextMenuStrip, ktere se zobrazi po stisku prave mysi uvnitr stromu
        /// </summary>
        public ContextMenuStrip ContextMenuStripTree
        {
            get { return tree.ContextMenuStrip; }
            set { tree.ContextMenuStrip = value; }
        }

        #region Properties for consumer

        /// <summary>
        /// Je nejake ovladany poskytovatel
        /// </summary>
        [Browsable(false)]
        public bool HasProvider
        {
            get
            {
                return providers.Count > 0;
            }
        }

        /// <summary>
        /// je zde nejaky namontovany dostupny poskytovatel
        /// </summary>
        [Browsable(false)]
        public bool HasDataAvaliableProvider
        {
            get
            {
                return DataAvaliableProviders.Length > 0;
            }
        }

        /// <summary>
        /// je zde nejaky prihlaseny poskytovatel
        /// </summary>
        [Browsable(false)]
        public bool HasAuthorizedProvider
        {
            get
            {
                return AuthorizedProviders.Length > 0;
            }
        }

        /// <summary>
        /// Obsahuje vsechny poskytovatele ovladane v aplikaci
        /// </summary>
        [Browsable(false)]
        public IDataProvider[] Providers
        {
            get { return providers.ToArray(); }
        }

        /// <summary>
        /// Obsahuje vybrany zaznam
        /// </summary>
        [Browsable(false)]
        public ICustomRecord SelectedRecord
        {
            get
            {
                return tree.SelectedNode == null ? null : tree.SelectedNode.Tag as ICustomRecord;
            }
        }

        /// <summary>
        /// Obsahuje typ vybraneho uzlu stromu. primo se jedna o vraceni navratu metody GetNodeType
        /// </summary>
        [Browsable(false)]
        public NODE_TYPE SelectedNodeType
        {
            get
            {
                return GetNodeType(tree.SelectedNode);
            }
        }

        /// <summary>
        /// Obsahuje dostupne pripojene poskytovatele v tokenu. ->firmware pripraveno a uvolneno
        /// </summary>
        [Browsable(false)]
        public IDataProvider[] DataAvaliableProviders
        {
            get
            {
                return providers.FindAll(p => p.IsAuthorized && p.IsDataAvaliable).ToArray();
            }
        }

        /// <summary>
        /// Obsahuje dostupne pripojene poskytovatele v tokenu. ->prihlasene
        /// </summary>
        [Browsable(false)]
        public IDataProvider[] AuthorizedProviders
        {
            get
            {
                return providers.FindAll(p => p.IsAuthorized).ToArray();
            }
        }

        #endregion

        #region Statics

        readonly string NODE_APPLICATION_TEXT = Resources.TreeDataProviders_Applications;
        readonly string NODE_WEBPAGES_TEXT = Resources.TreeDataProviders_WebPages;
        readonly string NODE_NOTES_TEXT = Resources.TreeDataProviders_Notes;
        readonly string NODE_SEARCH_TEXT = Resources.TreeDataProviders_Search;


        enum ImagesListIdx
        {
            /// <summary>
            /// These values are positions in imageList1, which is set up in InitializeComponent.
            /// Both must change together.
            /// </summary>
            IDX_SMART_CARD = 0,
            IDX_FILE,
            IDX_APPLICATION,
            IDX_WEB_PAGE,
            IDX_NOTE
        }


        class NodeColorer
        {
            Font _selectedFont;
            Color _selectedColor;
            TreeNode _lastColoredNode = new TreeNode();
            public NodeColorer(Font selectedFont, Color selectedColor)
            {
                _selectedColor = selectedColor;
                _selectedFont = selectedFont;
            }


            public void Color(TreeNode node, bool useColor)
            {
                // Reference comparison: selecting the already highlighted node again changes
                // nothing. The initial placeholder node is a detached TreeNode, so the first call
                // resets colours on a node that is never shown.
                if (_lastColoredNode == node) return; //uz je tento uzel zabarven
                // The previously highlighted node always gets the tree's default font and colour
                // back, even when useColor is false, so selecting a non-record node clears the
                // highlight.
                _lastColoredNode.NodeFont = node.TreeView.Font;
                _lastColoredNode.ForeColor = node.TreeView.ForeColor;
                if (useColor)
                {
                    node.NodeFont = _selectedFont;
                    node.ForeColor = _selectedColor;
                    _lastColoredNode = node;
                }
            }
        }
        #endregion

        NodeColorer nodeColorer;

        /// <summary>
        /// Konstruktor pro vytvoreni instance objektu
        /// </summary>
        public TreeDataProviders()
        {
            InitializeComponent();
            ProviderMode = TreeDataProvidersMode.SINGLE_DATAPROVIDER;
            // This removes the designer's sample nodes so that only real providers appear at
            // runtime.
            tree.Nodes.Clear();
            nodeColorer = new NodeColorer(
                new Font(tree.Font, FontStyle.Underline)
                ,Color.Green);
        }

        /// <summary>
        /// Metoda zajisti vykresleni vsech prijatych uzlu poskytovatele. Na zaklade jeho modu.
        /// </summary>
        /// <param name="provider"></param>
        public void AppendRecordNodes(IDataProvider provider)
        {
            // Detaching AfterSelect keeps the rebuild below from firing TokenSelected or
            // RecordSelected for each node that AddRecord selects. It is attached again before the
            // final selection so that selection does raise the event.
            tree.AfterSelect -= tree_AfterSelect; //vypnuti udalosti
            tree.BeginUpdate(); //vypnut mozne vykresleni stromu
            //metoda umozni mazat predchozi providery, pokud existuji
            if (this.ProviderMode == TreeDataProvidersMode.ONE_AUTHORIZED_DATAPROVIDER)
            {
                //koll predeslych providery
                List<IDataProvider> otherProviders = new List<IDataProvider>();
                // Survivors are copied to a separate list first, because RemoveProvider mutates
                // providers and that collection cannot change while it is being enumerated.
                foreach (IDataProvider item in providers)
                {
                    if (item != provider)
                        otherProviders.Add(item);
                }

                //vymaz techto uzlu
                foreach (IDataProvider otherProvider in otherProviders)
                {
                    RemoveProvider(otherProvider);
                    if (_removeRequire != null)
                        _removeRequire(otherProvider);
                }
            }
            //vypis poskytovatele
            TreeNode nProvider = Provider2Node(provider);
            nProvider.Text = provider.Name;
            //vymaz jeho uzlu
            nProvider.Nodes.Clear();
            // The search results point at the nodes just cleared, so the search ends with them.
            Search("");
                //vypis aplikaci
                TreeNode aplications = new TreeNode(NODE_APPLICATION_TEXT);
                aplications.Name = NODE_APPLICATION_TEXT;
                aplications.SelectedImageIndex = aplications.ImageIndex = (int)ImagesListIdx.IDX_APPLICATION;
                nProvider.Nodes.Add(aplications);
                    // AddRecord looks up the group node by Name, so each group must be attached to
                    // nProvider before its records are added.
                    foreach (IApplicationRecord rec in provider.Database.Applications)
                        AddRecord(provider, rec);
                //vypis webu
                TreeNode web = new TreeNode(NODE_WEBPAGES_TEXT);
                web.SelectedImageIndex = web.ImageIndex = (int)ImagesListIdx.IDX_WEB_PAGE;
                web.Name = NODE_WEBPAGES_TEXT;
                nProvider.Nodes.Add(web);
                    foreach (IWebPageRecord rec in provider.Database.WebPages)                    
                        AddRecord(provider, rec);
                //vypis poznamek
                TreeNode note = new TreeNode(NODE_NOTES_TEXT);
                note.SelectedImageIndex = note.ImageIndex = (int)ImagesListIdx.IDX_NOTE;
                note.Name = NODE_NOTES_TEXT;
                nProvider.Nodes.Add(note);
                foreach (INoteRecord rec in provider.Database.Notes)
                {
                    AddRecord(provider, rec);
                }

                nProvider.ExpandAll(); //rozbaleni aplikaci
            //znovu aktivzace stromu
            tree.EndUpdate();
            //aktivace uzlu
            tree.AfterSelect += tree_AfterSelect; //zapnuti udalosti
            tree.SelectedNode = nProvider; //vybrani posledniho poskytovatele
        }

        /// <summary>
        /// Metoda umozni na zaklade daneho uzlu zjistit, zda se jedna bud o nejakou aplikaci, web, poznamku, uzel aplikaci, web, poznamky, uzel poskytovatele nebo vyhledavaneho textu
        /// </summary>
        /// <param name="node">uzel pro zkoumani</param>
        /// <returns>NODE_TYPE</returns>
        NODE_TYPE GetNodeType(TreeNode node)
        {
            #region samotny zaznam
            if (node.Tag is IDataProvider)
                return NODE_TYPE.DATA_PROVIDER;
            else
                if (node.Tag is INoteRecord)
                    return NODE_TYPE.REC_NOTE;
                else
                    if (node.Tag is IApplicationRecord)
                        return NODE_TYPE.REC_APP;
                    else
                        if (node.Tag is IWebPageRecord)
                            return NODE_TYPE.REC_WEPPAGE;
                        else
                            if (node.Tag is TreeNode)
                                return NODE_TYPE.SEARCHED_RECORD;
            #endregion
            #region bud aplikace, web nebo poznamka
            // Group nodes are told apart by their visible text. Any change to the resource strings
            // also changes what this method recognises.
            if (node.Text == NODE_APPLICATION_TEXT)
                return NODE_TYPE.APPS;
            else
                if (node.Text == NODE_NOTES_TEXT)
                    return NODE_TYPE.NOTES;
                else
                    if (node.Text == NODE_WEBPAGES_TEXT)
                        return NODE_TYPE.WEBPAGES;
                    else
                        if (node.Text == NODE_SEARCH_TEXT)
                            return NODE_TYPE.SEARCH;
            #endregion

            // Every node in the tree must carry a provider or record Tag, or use one of the four
            // resource texts. A record whose name matches one of those texts is still classed by
            // its Tag first, so it cannot be mistaken for a group node.
            throw new Exception("Unknown type of node in a tree view.");
        }

        /// <summary>
        /// Metoda umozni zjistit, jaky poskytovatel je vybran ve stromu.
        /// </summary>
        [Browsable(false)]
        public IDataProvider SelectedProvider
        {
            get
            {
                try
                {
                    TreeNode node = tree.SelectedNode;
                    
                    // When nothing is selected, node is null and the dereference throws. The catch
                    // turns that into a null return.
                    while (node.Parent != null) //najdu koren v podstromu
                    {
                        node = node.Parent;
                    }
                    return node.Tag as IDataProvider;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) return;
                    // An unknown provider makes Provider2Node throw. The setter swallows this and
                    // the selection stays unchanged.
                    TreeNode node = Provider2Node(value); //najde se korenovy uzel stromu
                    tree.SelectedNode = node; //vymeni se selectnuty uzel
                }
                catch (Exception)
                {
                }
            }
        }
        #region callback metody -> umozni Zmenit prehravanou ikonu, k oznaceni prave nejakeho uzlu


        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //selectnuty uzel
            TreeNode node = tree.SelectedNode;
            if (node == null) return; //pokud se nepovedlo ziskat selectnuty uzel, nic se nedeje

            bool useColor = node.Tag is ICustomRecord;
            nodeColorer.Color(node, useColor);

            NODE_TYPE type = GetNodeType(node);
            switch (type)
            {
                #region pokud se jedna o poznamku, webovou stranku, aplikaci, providera nebo aplikaci/web/zaznam
                case NODE_TYPE.DATA_PROVIDER:
                case NODE_TYPE.APPS:
                case NODE_TYPE.WEBPAGES:
                case NODE_TYPE.NOTES:
                    {
                        //pri probehlem logovani
                        if (_selectedHandler != null)
                            _selectedHandler(this, SelectedProvider);
                    }
                    break;
                case NODE_TYPE.REC_APP:
                case NODE_TYPE.REC_WEPPAGE:
                case NODE_TYPE.REC_NOTE:
                    {
                        //udalost pri vybrani noveho zaznamu
                        if (_recordSelectedHandler != null)
                            _recordSelectedHandler(this, SelectedProvider, node.Tag as ICustomRecord, node);
                    }
                    break;
                #endregion
                case NODE_TYPE.SEARCHED_RECORD:
                    {
                        // A search result's Tag holds the real record node. Setting SelectedNode
                        // raises AfterSelect again for that node, which fires RecordSelected as
                        // REC_*.
                        tree.SelectedNode = node.Tag as TreeNode;
                    }
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Metoda umozni pridat k poskytovateli novy zaznam
        /// </summary>
        /// <param name="provider">koresponend poskytovatel</param>
        /// <param name="rec">pridavanz zaznam</param>
        public void AddRecord(IDataProvider provider, ICustomRecord rec)
        {
            TreeNode nProvider = Provider2Node(provider);

            TreeNode node = new TreeNode();
            node.Text = rec.Name;
            node.Name = rec.Name;
            node.Tag = rec;

            if (rec is IApplicationRecord)
            {
                node.ImageIndex = node.SelectedImageIndex = (int)ImagesListIdx.IDX_APPLICATION;
                // Nodes.Find matches on Name. It returns an empty array if AppendRecordNodes has
                // not yet built the groups, and indexing [0] then throws.
                nProvider.Nodes.Find(NODE_APPLICATION_TEXT, false)[0].Nodes.Add(node);
            }
            else
                if (rec is IWebPageRecord)
                {
                    node.ImageIndex = node.SelectedImageIndex = (int)ImagesListIdx.IDX_WEB_PAGE;
                    nProvider.Nodes.Find(NODE_WEBPAGES_TEXT, false)[0].Nodes.Add(node);
                }
                else
                    if (rec is INoteRecord)
                     {
                        node.ImageIndex = node.SelectedImageIndex = (int)ImagesListIdx.IDX_NOTE;
                        nProvider.Nodes.Find(NODE_NOTES_TEXT, false)[0].Nodes.Add(node);
                     }
            
            
            nProvider.ExpandAll();
            // Selecting the new node raises AfterSelect whenever the handler is attached, so
            // adding a record outside AppendRecordNodes fires RecordSelected.
            tree.SelectedNode = node;
        }

        /// <summary>
        /// Metoda umozni vymazat dany zaznam
        /// </summary>
        /// <param name="record">zaznam pro smazani</param>
        public void RemoveRecord(ICustomRecord record)
        {
            // Record2Node returns null when the record is not in the tree. Remove is then called
            // on null and throws.
            TreeNode node = Record2Node(tree.Nodes, record);
            node.Remove();
        }

        /// <summary>
        /// Metoda umozni vymazat vybrany uzel ze stromu.
        /// </summary>
        public void RemoveSelectedRecord()
        {
            TreeNode node = tree.SelectedNode;
            node.Remove();
        }
        /// <summary>
        /// Metoda umozni hledat zaznamy podle nejakeho retezce.
        /// </summary>
        /// <param name="pattern">hledany retezec</param>
        public void Search(string pattern)
        {
            if (pattern == "")
            {
                // an empty pattern ends the search: its node goes
                if (searchNode != null) tree.Nodes.Remove(searchNode);
                searchNode = null;
                return;
            }
            tree.BeginUpdate(); //zahajeni editace ze stromem
            if (searchNode == null) //pri prvni hledani se uzel podstromu neexistuje. vyrobim si ho
            {
                searchNode = new TreeNode();
                searchNode.Text = searchNode.Name = NODE_SEARCH_TEXT;
                tree.Nodes.Add(searchNode);
            }
            //smazu nalezene uzly z predchozeho hledani
            searchNode.Nodes.Clear();
            //vyhledani zaznamu podle jejich jmena            
            TreeNode[] nodes = FindNodesInTreeView(tree.Nodes, pattern);
            //vlozeni do stromu
            foreach (TreeNode node in nodes)
            {
                searchNode.Nodes.Add(node);
            }
            //sbaleni celeho stromu
            // The Search node is selected first. It raises no event, and the collapse then moves no
            // selection to a parent of the node that was selected.
            tree.SelectedNode = searchNode;
            tree.CollapseAll();
            searchNode.ExpandAll();//rozbaleni vysledku hledani
            //uzavreni editace stromu
            tree.EndUpdate();
        }

        /// <summary>
        /// Metoda umozni pridat noveho poskytovatele
        /// </summary>
        /// <param name="provider"></param>
        public void AddProvider(IDataProvider provider)
        {
            if (ProviderMode == TreeDataProvidersMode.ONE_AUTHORIZED_DATAPROVIDER) //jestlize je pozadovano vypnout vsechny ostatni providery
            {
                // The first element is always taken, because RemoveProvider shrinks the list. The
                // loop ends once the list is empty.
                while (providers.Count > 0)
                {
                    IDataProvider tmpProvider = providers[0];
                    RemoveProvider(tmpProvider);
                    if(_removeRequire != null)
                        _removeRequire(tmpProvider);
                }
            }
            //pridani poskytovatele do seznamu
            providers.Add(provider);
            //pridani uzlu do stromu
            tree.BeginUpdate();
            TreeNode providerNode = new TreeNode();            
            providerNode.Text = provider.Name;
            providerNode.Name = provider.Name;
            providerNode.Tag = provider;
            
            if (provider is ISmartCard)
            {
                providerNode.SelectedImageIndex = providerNode.ImageIndex = (int)ImagesListIdx.IDX_SMART_CARD;
            }
            else
            {
                providerNode.SelectedImageIndex = providerNode.ImageIndex = (int)ImagesListIdx.IDX_FILE;
            }

            tree.Nodes.Add(providerNode);
            tree.EndUpdate();
            tree.SelectedNode = providerNode;
        }

        /// <summary>
        /// Metoda zajisti umazani vsech polozek stromu spolu s poslednimi providery.
        /// </summary>
        public void RemoveAllProviders()
        {
            while (providers.Count > 0)
            {
                IDataProvider tmpProvider = providers[0];
                RemoveProvider(tmpProvider);
                if (_removeRequire != null)
                    _removeRequire(tmpProvider);
            }
        }

        /// <summary>
        /// Metoda zajisti umazani daneho poskytovatele ze seznamu
        /// </summary>
        /// <param name="provider">odstranovany poskytovatel</param>
        public void RemoveProvider(IDataProvider provider)
        {
            // Provider2Node throws if the provider has no node. The list entry is removed before
            // that can happen.
            providers.Remove(provider);
            TreeNode nProvider = Provider2Node(provider);
            tree.Nodes.Remove(nProvider);
            //Aktualizace stromu z podstrominem
            if (searchNode != null)
            {
                // Any provider change discards the search results, because their Tags may point at
                // nodes that are now removed.
                tree.Nodes.Remove(searchNode);
                searchNode = null;
            }
        }

        /// <summary>
        /// Metoda zajisti aktualizovane dat vysledku tak, jak se zmenily v tokenu
        /// </summary>
        /// <param name="record"></param>
        public void UpdateRecord(ICustomRecord record)
        {
            TreeNode recordnode = Record2Node(tree.Nodes, record);
            recordnode.Text = record.Name;
            // UpdateRecord re-sorts only the renamed record's siblings. Records added with
            // AddRecord keep their insertion order until then.
            SortTreeChildNodes(recordnode.Parent, recordnode);
        }

        /// <summary>
        /// Metoda umozni zjistit, zda se na zasuvne kartce nachazi now existujici poskytovatel
        /// </summary>
        /// <param name="provider">hledany poskytovatel</param>
        /// <returns>TRUE:ANO, FALSE:Ne</returns>
        internal bool ContainsProvider(IDataProvider provider)
        {
            return providers.Contains(provider);
        }

        #region prohledani stromu
        /// <summary>
        /// "Vnitrni" metoda, umozni vyhledat podstrom, obsahujici hledany retezec.
        /// </summary>
        /// <param name="nodes">uzly pro prohledavani</param>
        /// <returns>Pole s nalezenymi uzly</returns>
        TreeNode[] FindNodesInTreeView(TreeNodeCollection nodes, string pattern)
        {
            List<TreeNode> found = new List<TreeNode>();
            // ToLower uses the current culture for both sides. An empty pattern matches every
            // record node.
            pattern = pattern.ToLower();
            foreach (TreeNode node in nodes)
            {
                if (node.Text.ToLower().Contains(pattern))
                {
                    if (node.Tag is ICustomRecord)
                    {
                        TreeNode foundNode = new TreeNode();                        
                        foundNode.SelectedImageIndex = node.SelectedImageIndex;
                        foundNode.ImageIndex = node.ImageIndex;

                        foundNode.Text = node.Text;
                        // Each result is a new node whose Tag points at the real record node.
                        // Moving the real node would detach it from its provider subtree.
                        foundNode.Tag = node;
                        found.Add(foundNode);
                    }
                }
                // The tree is searched depth-first. Results come in tree order: providers first,
                // then groups, then records.
                if (node.Nodes.Count > 0)
                {
                    found.AddRange(FindNodesInTreeView(node.Nodes, pattern));
                }
            }
            return found.ToArray();
        }
        #endregion

        #region konverze

        /// <summary>
        /// Metoda provede konveze na zaklade prijaleho zaznamu. k dannemu naleznete uzly
        /// </summary>
        /// <param name="nodes">uzly, ve kterych se ma hledat</param>
        /// <param name="rec">hledany zaznam</param>
        /// <returns>uzel pro zaznam</returns>
        TreeNode Record2Node(TreeNodeCollection nodes, ICustomRecord rec)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == rec)
                    return node;
                else
                    if (node.Nodes.Count > 0)
                    {
                        TreeNode found = Record2Node(node.Nodes, rec);
                        if (found != null)
                            return found;
                    }
            }
            return null;
        }

        /// <summary>
        /// Metoda provede konvero na zaklade pridaneho uzlu, ke kteremu najde jeho korektni poskytovatele
        /// </summary>
        /// <param name="provider">uzel pro prevedeni</param>
        /// <returns>uzel poskytovatele</returns>
        TreeNode Provider2Node(IDataProvider provider)
        {
            foreach (TreeNode node in tree.Nodes)
            {
                if (node.Tag == provider)
                    return node;
            }
            throw new Exception("Provider2Node: not found node for provider");
        }

        /// <summary>
        /// Metoda provede konveze na zaklade prijaleho uzlu k jeho poskytovateli, pokud existuje. v opacnem prijpade se vraci null
        /// </summary>
        /// <param name="node">prijaty uzeln pro konverzi</param>
        /// <returns>null, prislusny poskytovatel</returns>
        IDataProvider Node2Provider(TreeNode node)
        {
            return node.Tag as IDataProvider;
        }

        #endregion
        
        /// <summary>
        /// udalost vyhodnocujici double klik u stromu. zajistuje, aby byl neprihlaseny poskytovatel prihlasen.
        /// </summary>
        private void tree_DoubleClick(object sender, EventArgs e)
        {
            // Double-click only requests a login. The owner decides how to log in and must reset
            // this control through AppendRecordNodes.
            if (SelectedProvider != null && !SelectedProvider.IsAuthorized && _loginRequire != null)
                _loginRequire(this, EventArgs.Empty);
        }

        private void tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            (sender as TreeView).SelectedNode = e.Node;
        }

        /// <summary>
        /// Metoda doprovodna slouzi ke znovu prerazeni aktulanich podstromu pro lepsi zobrazeni
        /// </summary>
        /// <param name="parent">rodic, kteram se seradi</param>
        /// <param name="selected">aktualne bliknouci uzel</param>
        private static void SortTreeChildNodes(TreeNode parent, TreeNode selected) 
        {
            parent.TreeView.BeginUpdate();
            TreeNode[] aSortedChildNodes = new TreeNode[parent.Nodes.Count];
            parent.Nodes.CopyTo(aSortedChildNodes, 0);
            // Ordinal order follows String.Compare with the current culture and is case-aware. Two
            // equal names keep no guaranteed order, because Array.Sort is unstable.
            Array.Sort(aSortedChildNodes, new NodeTextComparer() );
            parent.Nodes.Clear();
            parent.Nodes.AddRange(aSortedChildNodes);
            parent.TreeView.EndUpdate();
            // Clear and AddRange drop the selection, so the renamed node is selected again here.
            // This raises AfterSelect.
            parent.TreeView.SelectedNode = selected;
        }

        #region Component pro zobrazeni ovladacich prvku
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Prohlížeče", 3, 3);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Aplikace", 0, 0);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Poznámky", 6, 6);
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("SmartCard DB", 8, 8, new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Prohlížeče");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Aplikace");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Poznámky");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("SmartCard DB 2", new System.Windows.Forms.TreeNode[] {
            treeNode5,
            treeNode6,
            treeNode7});
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Prohlížeče");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Aplikace");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Poznámky");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("Soubor DB 1", new System.Windows.Forms.TreeNode[] {
            treeNode9,
            treeNode10,
            treeNode11});
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("Soubor DB 2", 10, 10);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeDataProviders));
            this.tree = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.ImageIndex = 0;
            this.tree.ImageList = this.imageList1;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Margin = new System.Windows.Forms.Padding(2);
            this.tree.Name = "tree";
            treeNode1.ImageIndex = 3;
            treeNode1.Name = "Node3";
            treeNode1.SelectedImageIndex = 3;
            treeNode1.Text = "Prohlížeče";
            treeNode2.ImageIndex = 0;
            treeNode2.Name = "Node4";
            treeNode2.SelectedImageIndex = 0;
            treeNode2.Text = "Aplikace";
            treeNode3.ImageIndex = 6;
            treeNode3.Name = "Node1";
            treeNode3.SelectedImageIndex = 6;
            treeNode3.Text = "Poznámky";
            treeNode4.ImageIndex = 8;
            treeNode4.Name = "Node0";
            treeNode4.SelectedImageIndex = 8;
            treeNode4.Text = "SmartCard DB";
            treeNode5.Name = "Node10";
            treeNode5.Text = "Prohlížeče";
            treeNode6.Name = "Node11";
            treeNode6.Text = "Aplikace";
            treeNode7.Name = "Node12";
            treeNode7.Text = "Poznámky";
            treeNode8.ImageKey = "smartcard1.jpg";
            treeNode8.Name = "Node9";
            treeNode8.SelectedImageKey = "smartcard1.jpg";
            treeNode8.Text = "SmartCard DB 2";
            treeNode9.Name = "Node6";
            treeNode9.Text = "Prohlížeče";
            treeNode10.Name = "Node7";
            treeNode10.Text = "Aplikace";
            treeNode11.Name = "Node8";
            treeNode11.Text = "Poznámky";
            treeNode12.ImageKey = "dbFile.jpg";
            treeNode12.Name = "Node5";
            treeNode12.SelectedImageKey = "dbFile.jpg";
            treeNode12.Text = "Soubor DB 1";
            treeNode13.ImageIndex = 10;
            treeNode13.Name = "Node0";
            treeNode13.SelectedImageIndex = 10;
            treeNode13.Text = "Soubor DB 2";
            this.tree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode4,
            treeNode8,
            treeNode12,
            treeNode13});
            this.tree.SelectedImageIndex = 0;
            this.tree.Size = new System.Drawing.Size(218, 202);
            this.tree.TabIndex = 1;
            this.tree.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
            this.tree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tree_NodeMouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "telvator safe ck - velikost.png");
            this.imageList1.Images.SetKeyName(1, "diskova_zaloha_16.png");
            this.imageList1.Images.SetKeyName(2, "zaznam_aplikace_16.png");
            this.imageList1.Images.SetKeyName(3, "zaznam_www_16.png");
            this.imageList1.Images.SetKeyName(4, "zaznam_poznamka_16.png");
            // 
            // TreeDataProviders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "TreeDataProviders";
            this.Size = new System.Drawing.Size(218, 202);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TreeView tree;
        private System.Windows.Forms.ImageList imageList1;
        #endregion
    }
}
