// The toggle button sits in the first row of a result panel; the second row holds the content.
function PanelContent(button) { return button.parentNode.parentNode.parentNode.rows[1]; }
function Expand(button) { PanelContent(button).style.display = ''; button.innerText = '-'; }
function Collapse(button) { PanelContent(button).style.display = 'none'; button.innerText = '+'; }
