/*
 * Lets the user write, for each load case type, an expression of load-case groups under each
 * automatic combination setting, and turns those settings into generated combination load cases.
 * The constructor builds one group box per non-combo case that owns load cases, each with a
 * load-case picker, an Or button, an Exclude check box and an expression text box.
 * refreshGroupBoxes fills the boxes from currentComboSetting, which the COMBO list switches. On OK
 * each expression is validated and parsed into CLoadGroupTypeAndFatcors lists stored in the
 * setting's CCaseComboValue. The static generateCombo then rebuilds every built-in load case from
 * all settings in MDIParent.groupOfSection and sums section actions into them, after which the MDI
 * children rewrite their grids.
 */
using GeometryClassLibrary;
using RCSection.Classi;
using RCSection.FormClass;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RCSection.Dialog
{
    public partial class DLG_AutoCombineCases : Form
    {
        /// <summary>
        /// Load cases given to the constructor; they fill each box's picker and are the only cases
        /// that a bare [name] outside a group can match in getLoadGroupAndFactors.
        /// </summary>
        private IList<CLoadCase> loadcases;

        /// <summary>
        /// Off-screen drawing for the graphics panel: getBackingImage allocates backingImage once
        /// at the panel's size, and pannelloGrafici_Resize disposes it so the next call
        /// reallocates.
        /// </summary>
        private BufferedGraphicsContext context;
        public BufferedGraphics backingImage { get; set; } = null;
        /// <summary>
        /// Owning MDI window; btnOK_Click asks each of its MDI children to rewrite its actions grid
        /// after generation.
        /// </summary>
        private MDIParent parent;

        /// <summary>
        /// Cases of the group whose isCombo is false.
        /// </summary>
        private IList<CCases> cases;

        /// <summary>
        /// Setting whose CCaseComboValue entries the boxes show and btnOK_Click writes; chosen
        /// through cmbCOMBOS.
        /// </summary>
        private CAutomaticComboSetting currentComboSetting;

        public DLG_AutoCombineCases(IList<CLoadCase> loadCases, MDIParent parent)
        {
            InitializeComponent();

            this.parent = parent;
            // Index 0 requires at least one automatic combo setting to exist.
            currentComboSetting = MDIParent.groupOfSection.automaticComboSettings[0];
            foreach (CAutomaticComboSetting setting in MDIParent.groupOfSection.automaticComboSettings)
                cmbCOMBOS.Items.Add(setting);
            cmbCOMBOS.SelectedItem = currentComboSetting;
            loadcases = loadCases;
            cases = MDIParent.groupOfSection.cases.Where(cs => !cs.isCombo).ToList();
            // Boxes are stacked from y 10 in steps of 90 pixels, so the third box starts at y 190;
            // the width leaves 20 pixels of the left panel free.
            int Y_Position = 10;
            int height_grpBox = 90;
            int width_grpBox = split.Panel1.Width - 20;
            // Keeps only cases that own at least one of the given load cases; a case with none
            // gets no box, and btnOK_Click never touches its value in the setting.
            var casesThatContains = cases.Where(cs => loadcases.Where(lc => lc.caseType == cs).ToList().Count > 0).ToList();
            foreach (CCases case_ in casesThatContains)
            {
                // Child controls are found later only by a name prefix (cmb, txt_Expression,
                // button_OR, ckEsclude) followed by the case name, and the case is recovered by
                // stripping the text box prefix, so these names must stay in step with those
                // lookups.
                GroupBox grpBox_ = new GroupBox();
                grpBox_.Font = new Font("Microsoft Sans Serif", 8.75F,
                        ((FontStyle)((FontStyle.Bold | FontStyle.Italic))),
                        GraphicsUnit.Point,
                        ((byte)(0)));
                this.split.Panel1.Controls.Add(grpBox_);
                grpBox_.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                grpBox_.Location = new System.Drawing.Point(10, Y_Position);
                grpBox_.Size = new Size(width_grpBox, height_grpBox);
                grpBox_.Text = case_.caseName;

                // COLLEGAMENTI
                ComboBox cmb_ = new ComboBox();
                // Picker of this case's load cases; choosing one inserts [name] at the caret.
                // Disabled until Exclude is cleared.
                cmb_.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                cmb_.FormattingEnabled = true;
                cmb_.Location = new System.Drawing.Point(width_grpBox - 250, 15);
                cmb_.Name = "cmb" + case_.caseName;
                cmb_.Size = new Size(250, 25);
                foreach (CLoadCase loadCase_ in loadCases.Where(lc => lc.caseType == case_))
                    cmb_.Items.Add(loadCase_);
                cmb_.Enabled = false;

                // Expression for this case, typed by hand or built with the picker and Or button;
                // parsed by getLoadGroupAndFactors on OK.
                TextBox textExpression = new TextBox();
                textExpression.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                textExpression.Location = new System.Drawing.Point(10, 45);
                textExpression.Multiline = true;
                textExpression.Name = "txt_Expression" + case_.caseName;
                textExpression.Size = new Size(width_grpBox, 40);
                textExpression.Enabled = false;
                textExpression.Font = new Font("Microsoft Sans Serif", 13.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                // Inserts CVariabili.orChar at the caret to separate alternative groups.
                Button btnOR = new Button();
                btnOR.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                btnOR.Location = new System.Drawing.Point(width_grpBox - 250 - 60, 15);
                btnOR.Name = "button_OR" + case_.caseName;
                btnOR.Size = new Size(50, 25);
                btnOR.Text = "Or";
                btnOR.Enabled = false;

                // Checked by default; this is set before the handler below is attached, so it
                // raises no ck_CheckedValueChanged.
                CheckBox ck_ = new CheckBox();
                ck_.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                ck_.Location = new System.Drawing.Point(width_grpBox - 250 - 50 - 100, 15);
                ck_.Name = "ckEsclude" + case_.caseName;
                ck_.Size = new Size(80, 25);
                ck_.Text = "Exclude";
                ck_.Checked = true;

                grpBox_.Controls.Add(cmb_);
                grpBox_.Controls.Add(textExpression);
                grpBox_.Controls.Add(btnOR);
                grpBox_.Controls.Add(ck_);

                Y_Position += height_grpBox;

                // From here on every change of Checked rewrites the text box with a default group.
                ck_.CheckStateChanged += ck_CheckedValueChanged;

                btnOR.Click += btnOR_Click;
                cmb_.SelectedIndexChanged += cmb_SelectedIndexChanged;

                // Refreshes every box built so far from currentComboSetting, so the last pass
                // covers all of them; each shown case must have an entry in that setting's
                // caseComboValues.
                refreshGroupBoxes();
            }
        }

        /// <summary>
        /// Rebuilds all generated load cases from scratch: it deletes every built-in load case and
        /// its action entry in each section, then for each setting expands the case expressions
        /// into combinations, drops zero terms and duplicates, and adds one built-in load case per
        /// remaining combination with its actions summed in every section. Being static, it reads
        /// everything from MDIParent.groupOfSection.
        /// </summary>
        internal static void generateCombo()
        {
                // Elimino le azioni con le combinazioni
                foreach (CLoadCase azione in MDIParent.groupOfSection.projectLoadCases.lstAzioni.Where(az => az.isBuiltIn).ToList())
                {
                    // Only the first action of each section that refers to the removed load case
                    // is taken out.
                    MDIParent.groupOfSection.projectLoadCases.lstAzioni.Remove(azione);
                    foreach (CSezione sezione in MDIParent.groupOfSection.sezioni)
                    sezione.azioniN_M_Vs.Remove(sezione.azioniN_M_Vs.Where(az => az.loadCase == azione).ToList().FirstOrDefault());
                }


                // Each setting is expanded on its own: the list starts with one empty combination
                // and every included case multiplies it. Example: case A with one plain group of
                // two load cases gives 4 variants and case B with one join-case group gives 2, so
                // 1 × 4 × 2 = 8 combinations before filtering.
                foreach (CAutomaticComboSetting automaticSetting in MDIParent.groupOfSection.automaticComboSettings)
                {
                    // Genero le combinazioni disgiunte
                    IList<CCombinazione> combinazioniDisgiunte = new List<CCombinazione>();
                    combinazioniDisgiunte.Add(new CCombinazione());
                    foreach (CCaseComboValue CaseComboValue in automaticSetting.caseComboValues)
                    {
                        // Excluded cases and cases with no expressions leave the list untouched
                        // instead of emptying it.
                        if (CaseComboValue.exlude || CaseComboValue.autoComboExpressions.Count == 0)
                            continue;

                        IList<CCombinazione> alStepPrecedente = new List<CCombinazione>();
                        // Every combination so far is extended once per alternative expression of
                        // this case, so alternatives add while cases multiply. Example: 3
                        // combinations and alternatives giving 4 and 2 variants yield 3 × (4 + 2)
                        // = 18.
                        foreach (CCombinazione combinazioniPrecedente in combinazioniDisgiunte)
                        {
                            foreach (CLoadGroupTypeAndFatcors lgaf in CaseComboValue.autoComboExpressions)
                            {
                                IList<CLoadCase> caseList = lgaf.lcases;
                                // A plain group lets each load case take gammaSup or gammaInf on
                                // its own, giving 2^n variants through getNewCombosDaLoadCases.
                                if (!lgaf.isGroupUnion)
                                {
                                    IList<CCombinazione> daAggiungere = getNewCombosDaLoadCases(combinazioniPrecedente, lgaf, CaseComboValue);

                                    foreach (CCombinazione mMyCCombinazione in daAggiungere)
                                        alStepPrecedente.Add(mMyCCombinazione);
                                }
                                else
                                {
                                    // A join-case group moves all its load cases together: one
                                    // copy with every case at gammaSup times its factor and one
                                    // with every case at gammaInf.
                                    CCombinazione combo = new CCombinazione(combinazioniPrecedente);
                                    CCombinazione combo_Minus = new CCombinazione(combinazioniPrecedente);
                                    foreach (CLoadCase lc in caseList)
                                    {
                                        // Factors are looked up by IndexOf, so a load case listed
                                        // twice in a group gets the factor of its first listing
                                        // both times.
                                        combo.nodiLoadCases.Add(new CnodoCombinazione(lc, CaseComboValue.gammaSup * lgaf.lcasesFactor[caseList.IndexOf(lc)], CaseComboValue.csi));
                                        combo_Minus.nodiLoadCases.Add(new CnodoCombinazione(lc, CaseComboValue.gammaInf * lgaf.lcasesFactor[caseList.IndexOf(lc)], CaseComboValue.csi));
                                    }
                                    alStepPrecedente.Add(combo);
                                    alStepPrecedente.Add(combo_Minus);
                                }
                            }
                        }
                        combinazioniDisgiunte = alStepPrecedente;
                    }

                    foreach (CCombinazione combo in combinazioniDisgiunte)
                    {
                        // Terms whose gamma·csi is zero, for instance from a gammaInf of 0, are
                        // dropped here; this can make different variants identical, which the
                        // duplicate check below catches.
                        combo.nodiLoadCases = combo.nodiLoadCases.Where(nodo => nodo.gamma * nodo.csi != 0).ToList();
                    }

                    int numCombinazione = 1;
                    // A questo punto ho tutte le combinazioni disgiunte. Devo controllare che non ci siano ripetizioni
                    IList<CCombinazione> combinazioniAdded = new List<CCombinazione>();
                    foreach (CCombinazione combinazione in combinazioniDisgiunte)
                    {
                        // A combination left with no terms produces no load case.
                        if (combinazione.nodiLoadCases.Count == 0)
                            continue;

                        // Duplicates are compared only against combinations already added for this
                        // setting.
                        if (comboExist(combinazione, combinazioniAdded))
                            continue;

                        // Se arrivo qui la combinazione è nuova quindi la aggiungo
                        CLoadCase newLoadCase = new CLoadCase($"{automaticSetting.suffix}{numCombinazione++}");
                        newLoadCase.caseType = automaticSetting.comboCase;
                        // isBuiltIn marks it for deletion at the start of the next generateCombo
                        // run.
                        newLoadCase.isBuiltIn = true;

                        MDIParent.groupOfSection.projectLoadCases.lstAzioni.Add(newLoadCase);
                        combinazioniAdded.Add(combinazione);

                        foreach (CnodoCombinazione nodoCOmb in combinazione.nodiLoadCases)
                        {
                            // A separator is written only once descrizione already holds text,
                            // giving e.g. 1.3·G1 + 1.5·Q1; the coefficient uses format #.## in the
                            // current culture, so 1 prints as 1 and 0.5 as .5.
                            if (newLoadCase.descrizione != null && newLoadCase.descrizione.Trim() != "")
                                newLoadCase.descrizione += " + ";
                            newLoadCase.descrizione += (nodoCOmb.gamma * nodoCOmb.csi).ToString("#.##") + "·" + nodoCOmb.lcase.name;
                            // la combinazione è una sola per tutte le sezioni: in ognuna si sommano le sue azioni
                            foreach (CSezione sezione in MDIParent.groupOfSection.sezioni)
                            {
                                CAzioniN_M_V nmv = sezione.getOrCreateNMV_action(newLoadCase);
                                combinaLoadCases(sezione, nodoCOmb, ref nmv);
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Order-insensitive match: a stored combination with the same number of terms matches when
        /// each of its terms pairs with a distinct term of combo having the same load case
        /// reference and exactly equal gamma and csi. Example: {1.3·G1, 1.5·Q1} matches {1.5·Q1,
        /// 1.3·G1} but not {1.3·G1, 1.5·Q2}.
        /// </summary>
        public static bool comboExist(CCombinazione combo, IList<CCombinazione> combinazioniAdded)
        {
            foreach (CCombinazione Cobi in combinazioniAdded)
            {
                if (Cobi.nodiLoadCases.Count != combo.nodiLoadCases.Count)
                    continue;

                // Working copy; paired terms are removed so one term of combo cannot pair twice.
                IList<CnodoCombinazione> nodiDaTenere = new List<CnodoCombinazione>(combo.nodiLoadCases);

                foreach (CnodoCombinazione nodo in Cobi.nodiLoadCases)
                {
                    CLoadCase loadCase = nodo.lcase;
                    double gamma = nodo.gamma;
                    double csi = nodo.csi;
                    var nodoTrovato = nodiDaTenere.Where(nd => nd.lcase == loadCase && nd.gamma == gamma && nd.csi == csi).FirstOrDefault();
                    // The first unpaired term ends the check for this candidate; the copy then
                    // still holds terms, so the candidate is not a match.
                    if (nodoTrovato == null)
                        break;
                    nodiDaTenere.Remove(nodoTrovato);
                }

                if (nodiDaTenere.Count == 0)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Adds the node's load case actions in this section, each scaled by gamma × csi, into
        /// azioni. Example: gamma 1.5, csi 0.7 and Mx 10 for the base case add 10.5 to azioni.Mx.
        /// </summary>
        public static void combinaLoadCases(CSezione sezione, CnodoCombinazione nodo, ref CAzioniN_M_V azioni)
        {
            CAzioniN_M_V nmv = sezione.getOrCreateNMV_action(nodo.lcase);
            azioni.N += nmv.N * nodo.gamma * nodo.csi;
            azioni.Mt += nmv.Mt * nodo.gamma * nodo.csi;
            azioni.Mx += nmv.Mx * nodo.gamma * nodo.csi;
            azioni.My += nmv.My * nodo.gamma * nodo.csi;
            azioni.Vx += nmv.Vx * nodo.gamma * nodo.csi;
            azioni.Vy += nmv.Vy * nodo.gamma * nodo.csi;
        }
        /// <summary>
        /// Builds every pattern of a plain group: each load case of lgaf is added to copies of
        /// comboFirst at gammaSup or gammaInf times its factor, doubling the list per case.
        /// Example: G1, G2, G3 give 2, 4, then 8 combinations, the first holding all three at
        /// gammaSup. An empty group returns a list holding comboFirst itself, so the case adds no
        /// terms.
        /// </summary>
        public static IList<CCombinazione> getNewCombosDaLoadCases(CCombinazione comboFirst, CLoadGroupTypeAndFatcors lgaf, CCaseComboValue comboValue)
        {
            IList<CLoadCase> loadCases = lgaf.lcases;
            if (loadCases.Count == 0) return new List<CCombinazione>() { comboFirst };

            IList<CCombinazione> addOfLastDivisions = new List<CCombinazione>();

            CCombinazione combo = new CCombinazione(comboFirst);
            CCombinazione combo_mn = new CCombinazione(comboFirst);
            combo.nodiLoadCases.Add(new CnodoCombinazione(loadCases.First(), comboValue.gammaSup * lgaf.lcasesFactor[loadCases.IndexOf(loadCases.First())], comboValue.csi));
            combo_mn.nodiLoadCases.Add(new CnodoCombinazione(loadCases.First(), comboValue.gammaInf * lgaf.lcasesFactor[loadCases.IndexOf(loadCases.First())], comboValue.csi));

            addOfLastDivisions.Add(combo);
            addOfLastDivisions.Add(combo_mn);

            foreach (CLoadCase lc in loadCases)
            {
                // Skips every entry equal to the first load case, so a repeat of the first case is
                // not added again.
                if (lc == loadCases.First())
                    continue;

                IList<CCombinazione> addedInForeach = new List<CCombinazione>();
                foreach (CCombinazione combinazione in addOfLastDivisions)
                {
                    CCombinazione combo_ = new CCombinazione(combinazione);
                    CCombinazione combo_mn_ = new CCombinazione(combinazione);
                    combo_.nodiLoadCases.Add(new CnodoCombinazione(lc, comboValue.gammaSup * lgaf.lcasesFactor[loadCases.IndexOf(lc)], comboValue.csi));
                    combo_mn_.nodiLoadCases.Add(new CnodoCombinazione(lc, comboValue.gammaInf * lgaf.lcasesFactor[loadCases.IndexOf(lc)], comboValue.csi));

                    addedInForeach.Add(combo_);
                    addedInForeach.Add(combo_mn_);
                }

                addOfLastDivisions = addedInForeach;
            }
            return addOfLastDivisions;
        }

        /// <summary>
        /// Clears the graphics panel to black on every repaint.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = pannelloGrafici.CreateGraphics();
            g.Clear(Color.Black);
        }

        /// <summary>
        /// Returns the cached buffer, or allocates one the size of the panel on the form's graphics
        /// with the origin moved to x 10 and half the form's height. Width and height are read
        /// before the cache check but used only when allocating.
        /// </summary>
        private BufferedGraphics getBackingImage()
        {
            var width = pannelloGrafici.Width;
            var height = pannelloGrafici.Height;
            if (backingImage != null)
                return backingImage;
            //Find out what graphics context is
            context = BufferedGraphicsManager.Current;

            //Make the background at maximum the size of this widget area
            backingImage = context.Allocate(this.CreateGraphics(), new Rectangle(0, 0, width, height));
            Graphics offScreenGraphics = backingImage.Graphics;

            offScreenGraphics.TranslateTransform(10, this.Height / 2);

            return backingImage;
        }

        /// <summary>
        /// Raises the buffer manager's limit to one pixel beyond the panel, drops the cached buffer
        /// so getBackingImage builds one at the new size, and requests a repaint.
        /// </summary>
        private void pannelloGrafici_Resize(object sender, EventArgs e)
        {
            context = BufferedGraphicsManager.Current;
            context.MaximumBuffer = new System.Drawing.Size(pannelloGrafici.Width + 1, pannelloGrafici.Height + 1);
            if (backingImage != null)
            {
                backingImage.Dispose();
                backingImage = null;
            }
            pannelloGrafici.Invalidate();
        }

        /// <summary>
        /// Writes each box into currentComboSetting, then regenerates all combinations. Boxes are
        /// handled in order and the first invalid expression ends the handler, so exclusion flags
        /// and expressions of earlier boxes, and this box's flag, are already stored while no
        /// generation runs.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            IList<GroupBox> grBoxes = split.Panel1.Controls.OfType<GroupBox>().ToList();
            foreach (GroupBox grp in grBoxes)
            {
                TextBox textExpression = grp.Controls.OfType<TextBox>().ToList().Where(tx => tx.Name.StartsWith("txt_Expression")).FirstOrDefault();
                CheckBox ckExclude = grp.Controls.OfType<CheckBox>().ToList().Where(tx => tx.Name.StartsWith("ckEsclude")).FirstOrDefault();

                // The case name is whatever follows the txt_Expression prefix set by the
                // constructor.
                String caseName_ = textExpression.Name.Replace("txt_Expression", "");
                CCases case_ = MDIParent.groupOfSection.cases.Where(cs => cs.caseName == caseName_).FirstOrDefault();

                CAutomaticComboSetting Setting_ = currentComboSetting;
                CCaseComboValue valueCase = Setting_.caseComboValues.Where(c => c.case_ == case_).FirstOrDefault();

                valueCase.exlude = ckExclude.Checked;
                String errorString;
                // Validation runs for excluded boxes too; the message box takes errorString as its
                // caption, and validateTextExpression leaves it empty.
                if (!validateTextExpression(textExpression.Text, out errorString))
                {
                    MessageBox.Show("Pay attention: wrong expression", errorString);
                    return;
                }
                // An excluded case keeps its previously stored expressions; generateCombo skips it
                // by its exlude flag.
                if (!valueCase.exlude)
                {
                    IList<CLoadGroupTypeAndFatcors> expressions = getLoadGroupAndFactors(textExpression.Text);
                    if (expressions == null)
                    {
                        MessageBox.Show("Pay attention: wrong expression", errorString);
                        return;
                    }
                    valueCase.autoComboExpressions = expressions;
                }

            }

            // Generation covers every setting, not only the one shown.
            generateCombo();

            // The cast expects every MDI child to be an MDIChild.
            foreach (MDIChild child in parent.MdiChildren.Cast<MDIChild>())
                child.writeGridAzioni();

            // The form is hidden, not disposed.
            this.Visible = false;
        }

        /// <summary>
        /// Runs the same checks as OK without storing anything: every box must pass
        /// validateTextExpression and boxes not excluded must also parse. Stops at the first
        /// failure.
        /// </summary>
        private void btnCHECK_Click(object sender, EventArgs e)
        {
            foreach (GroupBox grp in split.Panel1.Controls.OfType<GroupBox>())
            {
                TextBox textExpression = grp.Controls.OfType<TextBox>().ToList().Where(tx => tx.Name.StartsWith("txt_Expression")).FirstOrDefault();
                CheckBox ckExclude = grp.Controls.OfType<CheckBox>().ToList().Where(tx => tx.Name.StartsWith("ckEsclude")).FirstOrDefault();
                String errorString;
                if (!validateTextExpression(textExpression.Text, out errorString) || (!ckExclude.Checked && getLoadGroupAndFactors(textExpression.Text) == null))
                {
                    MessageBox.Show("Pay attention: wrong expression", errorString);
                    return;
                }
            }
            MessageBox.Show("The expressions are right");
        }

        /// <summary>
        /// Collects each [ ... ] span from left to right and returns true only if every span is
        /// exactly [name] of a project load case. Scanning stops when the next ] is missing or lies
        /// before the next [, so text past that point is not checked, and an expression with no
        /// spans counts as valid.
        /// </summary>
        private static bool validateTextExpression(string expression, out string errorText)
        {
            errorText = "";
            IDictionary<string, string> istruzioniMontate = new Dictionary<string, string>();

            String exp_extPar = expression;
            String exp_MpBrack = expression;

            int i = 0;
            int numberOfBracket = 0;
            while (i < expression.Length)
            {
                int apertura = expression.IndexOf("[", i);
                int chiusura = expression.IndexOf("]", i);
                if (apertura != -1 && chiusura != -1 && chiusura > apertura)
                {
                    string exp_3s = expression.Substring(apertura, chiusura + 1 - apertura);
                    // Keys carry a running number, so repeated names do not collide.
                    istruzioniMontate.Add("&&" + numberOfBracket, exp_3s);
                    exp_extPar = exp_extPar.Replace(exp_3s, "&&" + numberOfBracket);
                    exp_MpBrack = exp_MpBrack.Replace(exp_3s, "");
                    numberOfBracket++;
                    i = chiusura + 1;
                }
                else
                    break;
            }

            exp_extPar = exp_extPar.Trim(" ".ToCharArray());
            exp_MpBrack = exp_MpBrack.Trim(" ".ToCharArray());
            return istruzioniMontate.Values.All(nome => MDIParent.groupOfSection.projectLoadCases.lstAzioni.Any(lc => "[" + lc.name + "]" == nome));
        }

        /// <summary>
        /// Splits the expression into alternatives: a span opened by CVariabili.openBrack or
        /// openBrackJoinCase becomes one group parsed by getLoadCasesListFromString, a bare [name]
        /// becomes a one-case group, and orChar and spaces are skipped. Any other character, or a
        /// bare name not among loadcases, returns null; blank input returns an empty list.
        /// </summary>
        public IList<CLoadGroupTypeAndFatcors> getLoadGroupAndFactors(string expresion)
        {
            int i = 0;

            IList<CLoadGroupTypeAndFatcors> LGAF = new List<CLoadGroupTypeAndFatcors>();

            if (expresion.Trim() == "")
                return LGAF;

            // The loop stops before the last character, so a final single character is never
            // examined.
            while (i < expresion.Length - 1)
            {
                String character = expresion.Substring(i, 1);
                if (character == CVariabili.openBrack || character == CVariabili.openBrackJoinCase)
                {
                    // The group ends at the first matching closing string after it, so groups
                    // cannot nest.
                    int iPositionChild = expresion.IndexOf(character == CVariabili.openBrack ? CVariabili.closeBrack : CVariabili.closeBrackJoinCase, i);
                    String expressionChild = expresion.Substring(i, iPositionChild + 1 - i);
                    CLoadGroupTypeAndFatcors lgaf = getLoadCasesListFromString(expressionChild);
                    // Join-case brackets make the group move as one in generateCombo.
                    lgaf.isGroupUnion = (character == CVariabili.openBrackJoinCase);
                    LGAF.Add(lgaf);
                    i = iPositionChild + 1;
                }
                else if (character == CVariabili.orChar)
                {
                    i++;
                }
                else if (character == " ")
                {
                    i++;
                }
                else if (character == "[")
                {
                    bool added = false;
                    foreach (CLoadCase lc in loadcases)
                    {
                        // Matches only when [name] starts exactly at i; the closing bracket in the
                        // search string keeps G1 from matching [G10].
                        int positionChildren = expresion.IndexOf("[" + lc.name + "]", i) + 1;
                        if (i == positionChildren - 1)
                        {
                            CLoadGroupTypeAndFatcors lgaf = new CLoadGroupTypeAndFatcors(new List<CLoadCase>() { lc });
                            LGAF.Add(lgaf);
                            // Resumes after the next ], which for a match closes this name.
                            i = expresion.IndexOf("]", i) + 1;
                            if (i == 0)
                                return null;
                            added = true;
                            break;
                        }
                    }
                    if (!added)
                        return null;
                }
                else
                    return null;
            }
            return LGAF;
        }

        /// <summary>
        /// Parses one group. If the text with every [ and ] removed is a project load case name,
        /// that single case is returned. Otherwise it must start with a group opening string, else
        /// null; then each [name] is read with an optional number just before it as its factor.
        /// </summary>
        public static CLoadGroupTypeAndFatcors getLoadCasesListFromString(string stringExpression)
        {
            if (stringExpression == "")
                return new CLoadGroupTypeAndFatcors();

            String exp_MpBrack = stringExpression.Replace("[", "").Replace("]", "");
            CLoadCase loadCase = MDIParent.groupOfSection.projectLoadCases.lstAzioni.Where(lc => lc.name == exp_MpBrack).FirstOrDefault();
            if (loadCase != null)
                return new CLoadGroupTypeAndFatcors(new List<CLoadCase>() { loadCase });

            if (stringExpression.Substring(0, 1) != CVariabili.openBrack && stringExpression.Substring(0, 1) != CVariabili.openBrackJoinCase)
                return null;

            IList<string> loadCaseNames = new List<string>();
            IList<double> conbinationFactors = new List<double>();
            int i = 0;
            while (i < stringExpression.Length)
            {
                String character = stringExpression.Substring(i, 1);

                // A [ is not skipped here, so a name with no factor reaches the bracket search
                // with apertura equal to i.
                if (character == " " || character == CVariabili.andChar || character == CVariabili.openBrack || character == CVariabili.openBrackJoinCase)
                {
                    i++;
                    continue;
                }

                int apertura = stringExpression.IndexOf("[", i);
                int chiusura = stringExpression.IndexOf("]", i);

                // After the last name no [ remains, which ends the loop and leaves the closing
                // string unread.
                if (apertura == -1 || chiusura == -1)
                    break;
                // The factor defaults to 1.0 and is replaced only when the text before [ parses;
                // commas count as decimal points. Example: for an opening bracket, 1,35[G1], the
                // and sign and [G2], G1 gets 1.35 and G2 gets 1.0.
                loadCaseNames.Add(stringExpression.Substring(apertura + 1, chiusura - apertura - 1));
                conbinationFactors.Add(1.0);
                if (apertura > i)
                {
                    string factor = stringExpression.Substring(i, apertura - i);
                    factor = factor.Trim();
                    double doubleValue;
                    if (double.TryParse(factor.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out doubleValue))
                    {
                        conbinationFactors.RemoveAt(conbinationFactors.Count - 1);
                        conbinationFactors.Add(doubleValue);
                    }
                }
                i = chiusura + 1;
            }

            IList<CLoadCase> caseList = new List<CLoadCase>();
            foreach (String name in loadCaseNames)
            {
                // Names are looked up in the project list, not in loadcases; an unknown name adds
                // a null entry, keeping names and factors aligned by position.
                CLoadCase loadCase_ = MDIParent.groupOfSection.projectLoadCases.lstAzioni.Where(lc => lc.name == name).FirstOrDefault();
                caseList.Add(loadCase_);
            }
            return new CLoadGroupTypeAndFatcors(caseList, conbinationFactors);
        }
        /// <summary>
        /// Returns the index of the bracket closing the one at openB_Index, tracking nesting with a
        /// stack, or -1 if that position holds no opening bracket or it is never closed. Example:
        /// for (x(y)z) from index 0 the inner pair pushes and pops once and the result is 6.
        /// </summary>
        private int findclosedBrackets(string expression, int openB_Index, char brackOpenChar, char brackCloseChar)
        {
            if (expression[openB_Index] != brackOpenChar)
                return -1;

            Stack parentesii = new Stack();
            for (int i = openB_Index; i < expression.Length; i++)
            {
                if (expression[i] == brackOpenChar)
                {
                    parentesii.Push((int)expression[i]);
                }
                else if (expression[i] == brackCloseChar)
                {
                    parentesii.Pop();
                    if (parentesii.Count == 0)
                        return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Inserts [name] of the chosen load case at the caret and moves the caret past it, so
        /// several picks build the expression in order.
        /// </summary>
        private void cmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb_ = sender as ComboBox;
            GroupBox groupBox_ = cmb_.Parent as GroupBox;
            TextBox textExpression = groupBox_.Controls.OfType<TextBox>().ToList().Where(tx => tx.Name.StartsWith("txt_Expression")).FirstOrDefault();
            string loadCaseText = "[" + cmb_.Text + "]";

            var caretPos = textExpression.SelectionStart;
            textExpression.Text = textExpression.Text.Insert(caretPos, loadCaseText);
            textExpression.SelectionStart = caretPos + loadCaseText.Length;
            textExpression.Focus();
        }

        /// <summary>
        /// Enables editing only when the case is included and always clears the expression; when
        /// included it writes one plain group of every project load case of this case type joined
        /// by andChar. With no such load cases only the group brackets remain.
        /// </summary>
        private void ck_CheckedValueChanged(object sender, EventArgs e)
        {
            CheckBox ckExclude = sender as CheckBox;
            GroupBox grp = ckExclude.Parent as GroupBox;
            TextBox textExpression = grp.Controls.OfType<TextBox>().ToList().Where(tx => tx.Name.StartsWith("txt_Expression")).FirstOrDefault();
            ComboBox cmb_ = grp.Controls.OfType<ComboBox>().ToList().Where(tx => tx.Name.StartsWith("cmb")).FirstOrDefault();
            Button btnOR = grp.Controls.OfType<Button>().ToList().Where(tx => tx.Name.StartsWith("button_OR")).FirstOrDefault();

            cmb_.Enabled = !ckExclude.Checked;
            textExpression.Enabled = !ckExclude.Checked;
            btnOR.Enabled = !ckExclude.Checked;

            String caseName = textExpression.Name.Replace("txt_Expression", "");
            CCases case_ = MDIParent.groupOfSection.cases.Where(cs => cs.caseName == caseName).FirstOrDefault();

            textExpression.Text = "";
            if (!ckExclude.Checked)
            {
                textExpression.AppendText(CVariabili.openBrack);
                IList<CLoadCase> casiDiquaestoTipo = MDIParent.groupOfSection.projectLoadCases.lstAzioni.Where(az => az.caseType == case_).ToList();
                foreach (CLoadCase caze in casiDiquaestoTipo)
                {
                    textExpression.AppendText("[" + caze.name + "]");
                    if (caze != casiDiquaestoTipo.Last())
                        textExpression.AppendText(CVariabili.andChar);
                }
                textExpression.AppendText(CVariabili.closeBrack);
            }
        }

        /// <summary>
        /// Inserts the alternative separator at the caret, the same way a load case pick inserts a
        /// name.
        /// </summary>
        private void btnOR_Click(object sender, EventArgs e)
        {
            Button btn_OR = sender as Button;
            GroupBox groupBox_ = btn_OR.Parent as GroupBox;
            TextBox textExpression = groupBox_.Controls.OfType<TextBox>().ToList().Where(tx => tx.Name.StartsWith("txt_Expression")).FirstOrDefault();
            string loadCaseText = CVariabili.orChar;

            var caretPos = textExpression.SelectionStart;
            textExpression.Text = textExpression.Text.Insert(caretPos, loadCaseText);
            textExpression.SelectionStart = caretPos + loadCaseText.Length;
            textExpression.Focus();
        }

        /// <summary>
        /// Switching setting reloads every box from it; text typed for the previous setting is kept
        /// only if OK was pressed before.
        /// </summary>
        private void cmbCOMBOS_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            currentComboSetting = cmb.SelectedItem as CAutomaticComboSetting;
            refreshGroupBoxes();

        }
        /// <summary>
        /// Exclude is set before the text because changing Checked runs ck_CheckedValueChanged,
        /// which replaces the text with a default group; the stored expression written next must
        /// win.
        /// </summary>
        private void refreshGroupBoxes()
        {
            foreach (GroupBox grp in split.Panel1.Controls.OfType<GroupBox>().ToList())
            {
                TextBox textExpression = grp.Controls.OfType<TextBox>().ToList().Where(tx => tx.Name.StartsWith("txt_Expression")).FirstOrDefault();
                CheckBox ckExclude = grp.Controls.OfType<CheckBox>().ToList().Where(tx => tx.Name.StartsWith("ckEsclude")).FirstOrDefault();

                String caseName_ = textExpression.Name.Replace("txt_Expression", "");
                CCases case_ = MDIParent.groupOfSection.cases.Where(cs => cs.caseName == caseName_).FirstOrDefault();

                CCaseComboValue valueCase = currentComboSetting.caseComboValues.Where(c => c.case_ == case_).FirstOrDefault();
                ckExclude.Checked = valueCase.exlude;

                textExpression.Text = regenerateStringEXpressione(valueCase);
            }
        }

        /// <summary>
        /// Turns stored groups back into text that getLoadGroupAndFactors reads: each group in its
        /// bracket pair, terms joined by andChar, groups by orChar. A factor is written before its
        /// [name] only when not exactly 1, rounded to two decimals in the current culture, e.g.
        /// 1.3333 becomes 1.33, so a later OK stores the rounded value.
        /// </summary>
        private string regenerateStringEXpressione(CCaseComboValue cmbValueCase)
        {
            string text = "";
            foreach (CLoadGroupTypeAndFatcors LGAF in cmbValueCase.autoComboExpressions)
            {
                text += (LGAF.isGroupUnion) ? CVariabili.openBrackJoinCase : CVariabili.openBrack;
                foreach (CLoadCase loadcase_ in LGAF.lcases)
                {
                    double coeff = LGAF.lcasesFactor[LGAF.lcases.IndexOf(loadcase_)];
                    text += (coeff == 1) ? "" : coeff.ToString("#.##");
                    text += "[" + loadcase_.name + "]";
                    if (LGAF.lcases.Last() != loadcase_)
                        text += CVariabili.andChar;
                }

                text += (LGAF.isGroupUnion) ? CVariabili.closeBrackJoinCase : CVariabili.closeBrack;
                if (cmbValueCase.autoComboExpressions.Last() != LGAF)
                    text += CVariabili.orChar;
            }
            return text;
        }

        /// <summary>
        /// Opens the setting editor modally on the same settings list.
        /// </summary>
        private void btnSetCombo_Click(object sender, EventArgs e)
        {
            DLG_CAutomaticCombo ss = new DLG_CAutomaticCombo(MDIParent.groupOfSection.automaticComboSettings);
            ss.ShowDialog();
        }
    }
}
